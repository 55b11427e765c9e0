using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// An online game type is chosen and the fishery starts. Without Steam the profile counts as
// cracked (GlobalSettings.IsMyProfileCracked), so MultiplayerManager.Connect returns before it
// asks Photon for a connection: the player fishes alone, the multiplayer HUD reads
// "Disconnected" and never "connecting", and there is no chat.
public class MultiplayerTests
{
    [Fact]
    public void AnOnlineGameDoesNotConnectWithoutSteam()
    {
        using (TestGame game = new TestGame())
        {
            game.Do(ProfileTests.CreateProfile);
            game.Do("value GameType 1", "click Play", "wait 1");
            Assert.Equal("PinasBay", SceneManager.GetActiveScene().name);
            GameController gameController = GameController.Instance;
            Assert.True(gameController.isMultiplayer);
            Assert.True(gameController.isInitialized);
            Assert.True(GlobalSettings.Instance.IsMyProfileCracked());
            Assert.False(PhotonNetwork.connected);
            Assert.Equal(string.Empty, PhotonNetwork.playerName);

            HUDMultiplayer hud = HUDManager.Instance.hudMultiplayer;
            Assert.True(hud.gameObject.activeSelf);
            Assert.Equal("Network: Disconnected", hud.connectionState.text);
            Assert.Equal(string.Empty, hud.statusText.text);
            Assert.False(hud.chatParent.activeInHierarchy);
            FishingPlayer player = gameController.fishingPlayer;
            Assert.Equal(FishingPlayer.PlayerState.FISHING, player.currentState);

            // CHAT_USE opens the chat's field; it has no focus while the chat is hidden, so the
            // next frame closes it, and the player has his controls back: he walks and casts.
            game.Do("press CHAT_USE", "wait 0.1");
            Assert.False(hud.isInInputMode);
            Vector3 start = player.transform.position;
            game.Do("axis MOVE_VERTICAL 1", "wait 0.5", "axis MOVE_VERTICAL 0");
            Assert.True(player.transform.position.z > start.z + 0.5f, player.transform.position.ToString());
            game.Do("hold THROW_FAR 1.5", "wait 3");
            Assert.True(player.currentHands.baitWasThrown);
            Assert.Equal(0, EngineHost.ExceptionCount);
        }
    }
}

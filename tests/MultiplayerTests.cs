using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// J21: an online game type is chosen and the fishery starts. Without Steam the profile counts as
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
            Assert.Equal(FishingPlayer.PlayerState.FISHING, gameController.fishingPlayer.currentState);
            Assert.Equal(0, EngineHost.ExceptionCount);
        }
    }
}

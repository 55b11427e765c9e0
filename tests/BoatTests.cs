using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// A boat at the pier of the first fishery is boarded with BOAT_ENTER (refused without the
// USE_BOATS_1 skill), driven with BOAT_DRIVE and the MOVE axes, and left again; the ocean level
// starts in its boat and returns to the harbour in it. The player walks out on the pier and
// looks down at the boat; the kayak on the other side is paddled likewise. The skill is unlocked
// by the test's own call (the skills screen's).
public class BoatTests
{
    static BoatSimulator Boat(bool kayak)
    {
        return Object.FindObjectsOfType<BoatSimulator>().First(b => b.isKayak == kayak);
    }

    [Fact]
    public void BoardDriveAndLeaveTheBoat()
    {
        using (TestGame game = new TestGame())
        {
            FisherySessionTests.EnterFishery(game);
            FishingPlayer player = GameController.Instance.fishingPlayer;
            BoatSimulator boat = Boat(false);
            Rigidbody hull = boat.GetComponent<Rigidbody>();
            game.Do("axis MOVE_VERTICAL 1", "wait 2", "axis MOVE_VERTICAL 0", "axis MOVE_HORIZONTAL 1", "wait 0.5", "axis MOVE_HORIZONTAL 0");
            Assert.True(boat.interactiveEnter.isSeeingMe == false);
            game.Do("axis LOOK_HORIZONTAL 0.3", "axis LOOK_VERTICAL -0.1");
            for (int i = 0; i < 100 && !boat.interactiveEnter.isSeeingMe; i++)
                game.Do("wait 0.05");
            game.Do("axis LOOK_HORIZONTAL 0", "axis LOOK_VERTICAL 0");
            Assert.True(HUDManager.Instance.cursorEnterBoat.gameObject.activeSelf);

            game.Do("press BOAT_ENTER", "wait 1");
            Assert.True(player.boatSimulator == null);
            Assert.Equal("HUD_MESSAGE/NO_SKILL", HUDManager.Instance.fishingMessageText.text);

            GlobalSettings.Instance.skillsManager.UnlockSkill(SkillsManager.SkillType.USE_BOATS_1);
            game.Do("press BOAT_ENTER", "wait 1");
            Assert.Same(boat, player.boatSimulator);
            Assert.Equal(BoatSimulator.BoatState.PLAYER_FISHING, boat.currentState);
            Assert.Same(boat.enterPosition, player.transform.parent);

            // Aboard, the LOOK axes turn the view round and up; the MOVE axes walk nowhere.
            Quaternion view = player.ufpsCamera.transform.rotation;
            Vector3 seat = player.transform.localPosition;
            game.Do("axis LOOK_HORIZONTAL 0.3", "axis LOOK_VERTICAL 0.1", "axis MOVE_VERTICAL 1", "wait 0.5");
            game.Do("axis LOOK_HORIZONTAL 0", "axis LOOK_VERTICAL 0", "axis MOVE_VERTICAL 0");
            Assert.True(Quaternion.Angle(view, player.ufpsCamera.transform.rotation) > 20f);
            Assert.Equal(seat, player.transform.localPosition);

            game.Do("press BOAT_DRIVE");
            Assert.Equal(FishingPlayer.PlayerState.DRIVING_BOAT, player.currentState);
            Assert.Equal(BoatSimulator.BoatState.PLAYER_DRIVING, boat.currentState);
            Assert.False(hull.isKinematic);

            // Throttle and wheel (a stick at exactly +-1 on both axes is dropped as a bad reading
            // by UtilitiesInput): the engine pushes the hull ahead and the wheel turns it.
            Vector3 start = hull.transform.position;
            float heading = hull.transform.eulerAngles.y;
            game.Do("axis MOVE_VERTICAL 1", "wait 2");
            Assert.True(boat.engineForce > 0.3f);
            Assert.Equal(boat.dragEngine.x, hull.drag);
            Assert.True(Vector3.Dot(hull.transform.position - start, hull.transform.forward) > 1f, (hull.transform.position - start).ToString());
            // On throttle alone it keeps its heading: the engine stands straight.
            Assert.True(Quaternion.Angle(Quaternion.Euler(0f, heading, 0f), hull.transform.rotation) < 1f, hull.transform.eulerAngles.ToString());
            game.Do("axis MOVE_HORIZONTAL -0.8", "wait 1");
            Assert.True(boat.currentWheelRotation > 0f);
            Assert.True(boat.steeringWheel.transform.localEulerAngles.z > 0f);
            Assert.True(Quaternion.Angle(Quaternion.Euler(0f, heading, 0f), hull.transform.rotation) > 5f, hull.transform.eulerAngles.ToString());
            Assert.Equal(start.y, hull.transform.position.y, 3);

            game.Do("axis MOVE_VERTICAL 0", "axis MOVE_HORIZONTAL 0", "press BOAT_DRIVE", "wait 0.1");
            Assert.Equal(FishingPlayer.PlayerState.FISHING, player.currentState);
            Assert.Equal(BoatSimulator.BoatState.PLAYER_FISHING, boat.currentState);

            game.Do("press BOAT_ENTER", "wait 1");
            Assert.True(player.boatSimulator == null);
            Assert.Equal(BoatSimulator.BoatState.IDLE, boat.currentState);
            Assert.True(player.transform.parent == null);
            Assert.Equal(boat.exitPosition.position, player.transform.position);
            Assert.Equal(0, EngineHost.ExceptionCount);
        }
    }

    // The kayak, moored left of the pier, is paddled: the throttle pushes it ahead and the stick
    // alone turns it in place.
    [Fact]
    public void BoardPaddleAndLeaveTheKayak()
    {
        using (TestGame game = new TestGame())
        {
            FisherySessionTests.EnterFishery(game);
            GlobalSettings.Instance.skillsManager.UnlockSkill(SkillsManager.SkillType.USE_BOATS_1);
            FishingPlayer player = GameController.Instance.fishingPlayer;
            BoatSimulator kayak = Boat(true);
            Rigidbody hull = kayak.GetComponent<Rigidbody>();
            game.Do("axis MOVE_VERTICAL 1", "wait 2", "axis MOVE_VERTICAL 0", "axis MOVE_HORIZONTAL -1", "wait 0.5", "axis MOVE_HORIZONTAL 0");
            game.Do("axis LOOK_HORIZONTAL -0.3", "axis LOOK_VERTICAL -0.1");
            for (int i = 0; i < 100 && !kayak.interactiveEnter.isSeeingMe; i++)
                game.Do("wait 0.05");
            game.Do("axis LOOK_HORIZONTAL 0", "axis LOOK_VERTICAL 0");
            game.Do("press BOAT_ENTER", "wait 1", "press BOAT_DRIVE");
            Assert.Same(kayak, player.boatSimulator);
            Assert.Equal(BoatSimulator.BoatState.PLAYER_DRIVING, kayak.currentState);
            Assert.True(player.currentHands.kayakHandsParent.activeSelf);

            Vector3 start = hull.transform.position;
            game.Do("axis MOVE_VERTICAL 1", "wait 2", "axis MOVE_VERTICAL 0");
            Assert.True(Vector3.Dot(hull.transform.position - start, hull.transform.forward) > 1f, (hull.transform.position - start).ToString());
            game.Do("wait 3");
            Vector3 stopped = hull.transform.position;
            float heading = hull.transform.eulerAngles.y;
            game.Do("axis MOVE_HORIZONTAL 0.8", "wait 1.5");
            Assert.True(Quaternion.Angle(Quaternion.Euler(0f, heading, 0f), hull.transform.rotation) > 5f, hull.transform.eulerAngles.ToString());
            Assert.True(Vector3.Distance(stopped, hull.transform.position) < 0.5f, (hull.transform.position - stopped).ToString());

            game.Do("axis MOVE_HORIZONTAL 0", "press BOAT_DRIVE", "wait 0.1", "press BOAT_ENTER", "wait 1");
            Assert.True(player.boatSimulator == null);
            Assert.Equal(BoatSimulator.BoatState.IDLE, kayak.currentState);
            Assert.Equal(0, EngineHost.ExceptionCount);
        }
    }

    [Fact]
    public void TheOceanLevelStartsInTheBoatAndReturnsToPortInIt()
    {
        using (TestGame game = new TestGame())
        {
            game.Do(ProfileTests.CreateProfile);
            game.Do("click NextFishery", "value GameType 0", "click Play", "wait 1");
            Assert.Equal("PinasBayOcean", SceneManager.GetActiveScene().name);
            FishingPlayer player = GameController.Instance.fishingPlayer;
            Assert.True(GameController.Instance.oceanLevel);
            Assert.Same(Boat(false), player.boatSimulator);

            // The ocean is left only through the port: BOAT_ENTER keeps the player aboard.
            game.Do("press BOAT_ENTER", "wait 1");
            Assert.Same(Boat(false), player.boatSimulator);

            game.Do("press PAUSE", "wait 0.1", "click ReturnToPort", "wait 1");
            Assert.Equal("PinasBay", SceneManager.GetActiveScene().name);
            player = GameController.Instance.fishingPlayer;
            Assert.Same(Boat(false), player.boatSimulator);
            Assert.Equal(0, EngineHost.ExceptionCount);
        }
    }
}

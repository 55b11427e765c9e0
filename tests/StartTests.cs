using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests
{
    [Fact]
    public void StartBuildsTheFirstSceneAndRunsFramesUntilQuit()
    {
        using (TestGame game = new TestGame())
        {
            game.Do("wait 2");
            Assert.Equal("Logo", SceneManager.GetActiveScene().name);
            Assert.InRange(Time.frameCount, 119, 121);
            Assert.False(game.Session.Execute("quit"));
        }
    }
}

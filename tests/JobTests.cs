/*
 * Drives the same Scene host the example uses, with xUnit in place of the console loop. Console
 * output is captured in a StringWriter so the advertisement stub's log line can be checked, and
 * PlayerPrefs is pointed at a temp file that is wiped around every test. Tests put saved values in
 * PlayerPrefs and then call Load again, or set Mover's fields directly. They then send hits,
 * frames, clicks, swipes or Resume and check positions, texts, live object counts and saved prefs.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is static, as Unity's is
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from empty PlayerPrefs and a fresh scene, the one the example loads
public class JobTests : IDisposable
{
    /// <summary>
    /// Holds all console output of one test. That includes Debug.Log, which the Advertisement stub
    /// uses to report a shown placement.
    /// </summary>
    readonly StringWriter log = new StringWriter();
    Scene scene;
    Mover mover;

    public JobTests()
    {
        // PlayerPrefs.path is static, so it must be set before DeleteAll and Load. Otherwise they
        // would work on the user's real prefs file under ApplicationData.
        PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "ball-runner-test-prefs.txt");
        // With no file, every key reads as 0, so the first Load sees no saved progress.
        PlayerPrefs.DeleteAll();
        // Redirected before Load so output from Awake and Start is captured too.
        Console.SetOut(log);
        Load();
    }

    public void Dispose() => PlayerPrefs.DeleteAll();

    /// <summary>
    /// Called again inside a test after it writes prefs. Mover is fetched again because the
    /// previous one belongs to objects that Scene.Load clears.
    /// </summary>
    void Load()
    {
        scene = Scene.Load();
        mover = scene.ball.GetComponent<Mover>();
    }

    PauseBtn Btn => scene.pauseBtn.GetComponent<PauseBtn>();
    /// <summary>
    /// Searches the whole log, so once an ad has been shown it stays true for the rest of the test.
    /// </summary>
    bool AdShown => log.ToString().Contains("Ad: showing rewardedVideo");

    /// <summary>
    /// Compares exactly against the literals Load uses for the ball. It passes only when the
    /// position is set back to those same float values.
    /// </summary>
    static void AssertAtStart(GameObject ball)
    {
        Assert.Equal(-1.6f, ball.transform.position.x);
        Assert.Equal(-0.46f, ball.transform.position.y);
        Assert.Equal(-1.5f, ball.transform.position.z);
    }

    [Fact]
    public void StartShowsSavedProgressAndLaysOutTheLevel()
    {
        Assert.True(scene.menu.activeSelf);
        Assert.Equal("Level: 1", scene.level.text);
        Assert.Equal("Score: 0", scene.score.text);
        Assert.Equal(75, Scene.Count("GrowingObstacle"));

        PlayerPrefs.SetInt("level", 3);
        PlayerPrefs.SetInt("scores", 12);
        PlayerPrefs.SetInt("best", 40);
        Load();
        Assert.Equal("Level: 3", scene.level.text);
        Assert.Equal("Score: 12", scene.score.text);
        Assert.Equal("Best score: 40", scene.best.text);
        Assert.Equal(40, mover.BestScore);
    }

    [Theory]
    [InlineData(0f, false)]
    [InlineData(36f, false)]
    [InlineData(40.5f, true)]
    public void ResumeStartsFreshOrRestoresTheSavedGame(float savedSpeed, bool restored)
    {
        PlayerPrefs.SetFloat("speed", savedSpeed);
        PlayerPrefs.SetInt("level", 4);
        PlayerPrefs.SetInt("scores", 12);
        PlayerPrefs.SetInt("best", 30);
        Load();
        scene.Resume();
        Assert.False(scene.menu.activeSelf);
        Assert.Equal(" ", scene.winner.text);
        Assert.Equal(restored ? savedSpeed : 36, mover.speed);
        Assert.Equal(restored ? 4 : 1, mover.level);
        Assert.Equal(restored ? 12 : 0, mover.userScores);
        Assert.Equal(30, mover.BestScore);
    }

    [Fact]
    public void BallRollsAlongItsLane()
    {
        scene.Resume();
        scene.Frames(2);
        Assert.Equal(1.44f, scene.ball.transform.position.z, 4);
        Assert.Equal(-1.6f, scene.ball.transform.position.x);
        Assert.Equal(MathF.Sin(36 * MathF.PI / 180), scene.ball.transform.rotation.x, 4);
    }

    [Fact]
    public void ClickTogglesTheLane()
    {
        scene.Click();
        Assert.Equal(-2.8f, scene.ball.transform.position.x);
        scene.Click();
        Assert.Equal(-1.6f, scene.ball.transform.position.x);
    }

    [Fact]
    public void HorizontalSwipePicksTheLaneAndVerticalLeavesIt()
    {
        scene.Swipe(-30, 4);
        Assert.Equal(-2.8f, scene.ball.transform.position.x);
        scene.Swipe(3, -40);
        Assert.Equal(-2.8f, scene.ball.transform.position.x);
        scene.Swipe(30, 2);
        Assert.Equal(-1.6f, scene.ball.transform.position.x);
    }

    [Fact]
    public void JumperHoldsTheHeightUntilTheFloor()
    {
        scene.Frames(1);
        // The jump starts at z 7. The ball is then dropped to y -5 to check that the next frame
        // puts it back at -0.46 while the jump lasts.
        scene.ball.transform.position = new Vector3(-1.6f, -0.46f, 7);
        scene.Jump();
        Assert.False(scene.ball.GetComponent<Rigidbody>().useGravity);
        Assert.Equal(7, mover.startZPos);
        Assert.True(mover.jump);

        scene.ball.transform.position = new Vector3(-1.6f, -5, 0);
        scene.Frames(1);
        Assert.Equal(-0.46f, scene.ball.transform.position.y);

        // Hit picks the first live Floor. After it the jump is expected to be off, so a low y
        // stays as it is.
        scene.Hit("Floor");
        Assert.False(mover.jump);
        scene.ball.transform.position = new Vector3(-1.6f, -5, 0);
        scene.Frames(1);
        Assert.Equal(-5, scene.ball.transform.position.y);
    }

    [Fact]
    public void JumperIgnoresAnObjectWithoutThePlayerTag()
    {
        // A new object keeps the tag "Untagged", so its collider must not start a jump.
        GameObject stone = new GameObject("Stone");
        scene.jumper.SendMessage("OnTriggerEnter", stone.AddComponent<Collider>());
        Assert.False(mover.jump);
    }

    [Fact]
    public void CoinAddsTheLevelToTheScore()
    {
        // At level 2 one coin adds 2. The coin must leave the scene list, not merely be hidden.
        mover.level = 2;
        int coins = Scene.Count("Scores");
        GameObject coin = GameObject.FindGameObjectsWithTag("Scores")[0];
        scene.Hit("Scores");
        Assert.Equal(2, mover.userScores);
        Assert.Equal("Score: 2", scene.score.text);
        Assert.Equal(coins - 1, Scene.Count("Scores"));
        Assert.DoesNotContain(coin, GameObject.scene);
    }

    [Theory]
    [InlineData("GrowingObstacle")]
    [InlineData("GameOver")]
    [InlineData("Out")]
    public void LosingRestartsTheLevel(string tag)
    {
        scene.Resume();
        scene.Frames(3);
        scene.Hit("Scores");
        GameObject[] old = GameObject.FindGameObjectsWithTag("GrowingObstacle");
        scene.Hit(tag);
        AssertAtStart(scene.ball);
        Assert.Equal("Try again 1 level?", scene.winner.text);
        Assert.Equal(0, mover.userScores);
        Assert.Equal("Score: 0", scene.score.text);
        Assert.Equal(0, mover.speed);
        Assert.True(scene.menu.activeSelf);
        Assert.Equal(36, PlayerPrefs.GetFloat("speed"));
        Assert.Equal(75, Scene.Count("GrowingObstacle"));
        Assert.Empty(old.Intersect(GameObject.scene));
    }

    [Theory]
    [InlineData(4, false, 3)]
    [InlineData(5, true, 0)]
    public void ThirdLossInARowShowsAnAdFromLevelFive(int level, bool ad, int countAfter)
    {
        mover.level = level;
        scene.Hit("GameOver");
        scene.Hit("GameOver");
        Assert.False(AdShown);
        scene.Hit("GameOver");
        Assert.Equal(ad, AdShown);
        Assert.Equal(countAfter, mover.loseCounts);
    }

    [Fact]
    public void CompletingALevelRaisesSpeedLevelAndBest()
    {
        scene.Resume();
        scene.Frames(3);
        // A score of 10 before nextLevel is expected to become the best. The speed stays 0 until
        // Resume brings back the saved 36.5 with level 2 and score 10.
        mover.userScores = 10;
        scene.Hit("nextLevel");
        AssertAtStart(scene.ball);
        Assert.Equal(2, mover.level);
        Assert.Equal("Level: 2", scene.level.text);
        Assert.Equal("Level 1 completed", scene.winner.text);
        Assert.Equal(10, mover.BestScore);
        Assert.Equal("Best score: 10", scene.best.text);
        Assert.True(scene.menu.activeSelf);
        Assert.Equal(0, mover.speed);
        Assert.Equal(75, Scene.Count("GrowingObstacle"));

        scene.Resume();
        Assert.Equal(36.5f, mover.speed);
        Assert.Equal(2, mover.level);
        Assert.Equal(10, mover.userScores);
    }

    [Theory]
    [InlineData(4, 40.5f, true)]
    [InlineData(26, 40.5f, false)]
    [InlineData(27, 41f, false)]
    public void LevelStepsSpeedAndShowsAnAdEveryFifthLevel(int level, float speed, bool ad)
    {
        mover.level = level;
        mover.speed = 40;
        mover.BestScore = 7;
        scene.Hit("nextLevel");
        Assert.Equal(speed, PlayerPrefs.GetFloat("speed"));
        Assert.Equal(ad, AdShown);
        Assert.Equal(7, PlayerPrefs.GetInt("best"));
    }

    [Fact]
    public void PauseSavesProgressWithTheRealSpeed()
    {
        mover.speed = 40;
        mover.userScores = 7;
        // Level 0 is expected to be saved as 1. The speed is expected to be saved as 40 even
        // though the live speed drops to 0. The menu is closed first so the test can see Pause
        // open it.
        mover.level = 0;
        mover.BestScore = 9;
        scene.menu.SetActive(false);
        mover.pauseImage.GetComponent<PauseMenu>().Pause();
        Assert.Equal(0, mover.speed);
        Assert.True(scene.menu.activeSelf);
        Assert.Equal(7, PlayerPrefs.GetInt("scores"));
        Assert.Equal(1, PlayerPrefs.GetInt("level"));
        Assert.Equal(9, PlayerPrefs.GetInt("best"));
        Assert.Equal(40, PlayerPrefs.GetFloat("speed"));
    }

    [Fact]
    public void NewLayoutReplacesTheOldOneAndMatchesSkyAndFloors()
    {
        // Old obstacles and coins are gathered first to prove none of them survive the new layout.
        GameObject[] old = GameObject.FindGameObjectsWithTag("GrowingObstacle").Concat(GameObject.FindGameObjectsWithTag("Scores")).ToArray();
        Btn.ChangeLevelDesign();
        Assert.Empty(old.Intersect(GameObject.scene));
        GameObject[] obstacles = GameObject.FindGameObjectsWithTag("GrowingObstacle");
        Assert.Equal(75, obstacles.Length);
        Assert.DoesNotContain(obstacles, o => new[] { 12f, 262, 507, 752, 1012 }.Contains(o.transform.position.z));
        Assert.All(GameObject.FindGameObjectsWithTag("Scores"), c => Assert.Contains(c.transform.position.x, new[] { -2.8f, -1.6f }));
        // IndexOf gives -1 when the skybox is not one of the four materials, and InRange rejects
        // that. Each floor must then use the floor material at the same index.
        int k = Array.IndexOf(Btn.skyMaterials, RenderSettings.skybox);
        Assert.InRange(k, 1, 3);
        Assert.All(GameObject.FindGameObjectsWithTag("Floor"), f => Assert.Same(Btn.floorMaterials[k], f.GetComponent<Renderer>().material));
    }

    [Fact]
    public void RewardedVideoAsksTheAdService()
    {
        // instance is set by AdController's Awake during Load.
        AdController.instance.ShowRewardedVideo();
        Assert.True(AdShown);
    }
}

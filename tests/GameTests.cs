/*
 * Tests the game's scripts on scenes built by Level: each test builds a level, advances it with
 * Engine.Step, drives the ball with Roll, Race or the input Devices, then checks statics, UI
 * texts, PlayerPrefs and audio sources. The Finish helper plays a level through to the finish, and
 * Texts reads the nine result texts in the order the expected arrays use. PlayerPrefs, the scene
 * and the scripts' statics live for the whole process, so every test starts from cleared prefs and
 * a freshly built scene.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;
using N = System.Numerics;

// PlayerPrefs, the scene and PlayerMovement's statics are shared.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test builds its level as the example does, on an empty scene with no saved prefs.</summary>
public class GameTests
{
    /// <summary>
    /// xUnit makes a new instance for each test, so no saved record or control setting carries over
    /// from another test.
    /// </summary>
    public GameTests()
    {
        PlayerPrefs.DeleteAll();
    }

    /// <summary>Starts the level with a 0.1 s frame, rolls the ball through every coin, then races
    /// the dummies, some leaving, and the ball to the finish.</summary>
    private static Level<T> Finish<T>(float timeLimit, int coins, int dummies, int leaving = 0) where T : MonoBehaviour, new()
    {
        var level = new Level<T>(timeLimit, coins, dummies);
        // The first step runs Awake and Start, and the timer then loses 0.1 s; remaining times
        // show as whole seconds, so 45.9 appears as 45.
        Engine.Step(0.1f);
        foreach (var coin in level.Coins)
        {
            // Each coin's own position is within Roll's 0.5 m reach of that coin only, since coins
            // lie 1 m apart.
            level.Roll(coin.transform.position);
        }
        level.Race(leaving);
        return level;
    }

    /// <summary>
    /// dynamic lets one helper read the fields of either finish type.
    /// </summary>
    private static string[] Texts(dynamic finish)
    {
        return new[] { finish.GoldScoreText, finish.TimeRemainingText, finish.GoldBonusText, finish.TimeBonusText,
            finish.TotalCoinText, finish.TotalTimeText, finish.PlayerValue, finish.WinnerCounts, finish.TotalScoreText }
            .Select(t => (string)t.text).ToArray();
    }

    [Fact]
    public void AudioManagerGivesEachSoundItsSourceAndPlaysByName()
    {
        PlayerPrefs.SetFloat("Music", 0.5f);
        var level = new Level<GameFinish>(60f, 0, 0);
        // Set before the first Step, so it is in place when Awake makes the sources; the music's
        // 0.5 comes from the Music pref.
        level.Audio.sounds[1].volume = 0.6f;
        Engine.Step();
        var sources = level.Audio.sounds.Select(s => s.source).ToArray();

        Assert.Equal(3, sources.Distinct().Count());
        Assert.Equal(new[] { 0.5f, 0.6f, 1f }, sources.Select(s => s.volume));
        level.Audio.Play("CoinHit");
        Assert.True(sources[1].isPlaying);
        level.Audio.Pause("CoinHit");
        level.Audio.Play("Unknown");
        level.Audio.Pause("Unknown");
        Assert.Equal(new[] { true, false, false }, sources.Select(s => s.isPlaying));
    }

    [Fact]
    public void CameraShowsItsControlsFollowsTheBallTurnsAndResets()
    {
        var level = new Level<GameFinish>(60f, 0, 0);
        Engine.Step();
        Assert.False(level.Camera.JoyStickControl.activeSelf);
        Assert.True(level.Camera.ButtonControls.activeSelf);

        PlayerPrefs.SetInt("Joystick", 1);
        level = new Level<GameFinish>(60f, 0, 0);
        Engine.Step();
        Assert.True(level.Camera.JoyStickControl.activeSelf);
        Assert.False(level.Camera.ButtonControls.activeSelf);
        // From (0, 5, -10) toward the ball at the origin.
        Assert.Equal(new Vector3(0f, 4.375f, -8.75f), level.Camera.transform.position);

        // Sticks of 0.3 and -0.7 are both expected to turn the camera 0.2 degrees a step, to three
        // places, differing only in direction.
        foreach (var (stick, turn) in new[] { (0.3f, 0.2), (-0.7f, -0.2) })
        {
            // The stick is read in Update, so the turn shows from the next step on.
            Devices.Set(Level<GameFinish>.CameraAxis, stick);
            Engine.Step();
            var before = level.CameraTurn;
            Engine.Step();
            Assert.Equal(turn, level.CameraTurn - before, 3);
        }
        // Defcam zeroes the turn and restores the identity rotation at once, with no Step.
        Devices.Press(Level<GameFinish>.DefcamButton);
        Assert.Equal(0f, level.Camera.RotateDirection);
        Assert.Equal(Quaternion.identity, level.Camera.transform.rotation);
        // Devices is static, so the stick is released for later tests.
        Devices.Set(Level<GameFinish>.CameraAxis, 0f);
    }

    [Fact]
    public void CoinAddsItsPointsOnlyForTheBall()
    {
        var level = new Level<GameFinish>(60f, 4, 0);
        level.Coins[3].tag = "Untagged";
        Engine.Step();
        // A collider not tagged Player adds nothing.
        level.Coins[0].SendMessage("OnTriggerEnter", new GameObject("Rock").AddComponent<Collider>());
        Assert.Equal(0, PlayerMovement.CoinsCollected);

        // Select is lazy: each Roll runs while Assert.Equal enumerates totals, in coin order.
        var totals = level.Coins.Select(coin =>
        {
            level.Roll(coin.transform.position);
            return PlayerMovement.CoinsCollected;
        });
        // 10, then plus 20, then plus 30; the untagged fourth coin leaves 60.
        Assert.Equal(new[] { 10, 30, 60, 60 }, totals);
        Assert.DoesNotContain(Engine.Objects, level.Coins.Contains);
        // The original particle at x 0 plus one copy at each of the four coins, untagged one
        // included.
        Assert.Equal(new[] { 0f, 1f, 2f, 3f, 4f }, Engine.Objects.Where(o => o.name == "GoldParticle").Select(o => o.transform.position.x));
        Assert.True(level.Audio.sounds[1].source.isPlaying);
    }

    [Fact]
    public void EnemyChasesAndFacesTheBallOnlyWithinItsRadius()
    {
        var level = new Level<GameFinish>(60f, 0, 0);
        Engine.Step();
        // With the ball at the origin, about 15.3 m away, the enemy stays put.
        Assert.Equal(new Vector3(15f, 0f, 3f), level.Enemy.transform.position);

        // Three metres away, one step moves the enemy 0.0075 toward the ball and turns it to face
        // along -z.
        level.Roll(new Vector3(15f, 0f, 0f));
        Engine.Step();
        Assert.Equal(2.9925f, level.Enemy.transform.position.z, 4);
        var facing = N.Vector3.Transform(N.Vector3.UnitZ, level.Enemy.transform.rotation);
        Assert.Equal(-1f, facing.Z, 4);
    }

    [Fact]
    public void GameFinishScoresTheWorkedExampleAndSavesTheRecord()
    {
        // 30 coins worth 600, 46 s less the first 0.1 s frame, one dummy on the finish.
        var level = Finish<GameFinish>(46f, 30, 1);

        // Coin and time values are each doubled by a bonus of 2 to 1200 and 90, summed to 1290,
        // and the total 2580 is twice that, with a place of 2.
        Assert.Equal(new[] { "600", "45", "2", "2", "1200", "90", "1290", "2", "2580" }, Texts(level.Finish));
        // No record was saved before, so 0 shows as previous and 2580 is stored.
        Assert.Equal("0", level.Finish.PreviousRecord.text);
        Assert.Equal(2580, PlayerPrefs.GetInt("HighScore1"));
        Assert.Equal("Congratulations !!! You have a new record.", level.Finish.CongratsText.text);
        Assert.True(level.Finish.NewRecord.activeSelf);
        Assert.False(level.Timer.GameIsRunning);
        Assert.False(level.Music.isPlaying);
        Assert.True(level.Audio.sounds[2].source.isPlaying);
    }

    [Fact]
    public void GameFinish2SavesOnlyAScoreAboveTheRecord()
    {
        // With no saved record, 30.5 s less the first frame scores 30 and is saved.
        Assert.True(Finish<GameFinish2>(30.5f, 0, 0).Finish.NewRecord.activeSelf);
        Assert.Equal(30, PlayerPrefs.GetInt("HighScore2"));

        // A second, equal score of 30 is no new record: the badge stays hidden and the shorter
        // congratulation shows.
        var level = Finish<GameFinish2>(30.5f, 0, 0);
        Assert.Equal("30", level.Finish.TotalScoreText.text);
        Assert.Equal("30", level.Finish.PreviousRecord.text);
        Assert.Equal("Congratulations !!!", level.Finish.CongratsText.text);
        Assert.False(level.Finish.NewRecord.activeSelf);
        Assert.False(level.Music.isPlaying);
    }

    [Fact]
    public void BonusesAreFlooredAtOne()
    {
        // 12 coins worth 240 and 10 s left.
        var expected = new[] { "240", "10", "1", "1", "240", "10", "250", "1", "250" };
        // Both bonuses and the place are 1 here, so each total equals its sum: 240 + 10 = 250.
        Assert.Equal(expected, Texts(Finish<GameFinish>(10.5f, 12, 0).Finish));
        Assert.Equal(expected, Texts(Finish<GameFinish2>(10.5f, 12, 0).Finish));
    }

    [Fact]
    public void PlaceCountsTheDummiesOnTheFinishAndStopsAtTheFinish()
    {
        PlacesAndAfterFinish<GameFinish>();
        PlacesAndAfterFinish<GameFinish2>();
    }

    private static void PlacesAndAfterFinish<T>() where T : MonoBehaviour, new()
    {
        // Three dummies arrive and one leaves before the ball: it comes third.
        var level = Finish<T>(60f, 0, 3, 1);
        dynamic finish = level.Finish;
        Assert.Equal("3", (string)finish.WinnerCounts.text);

        // A second arrival is ignored.
        finish.WinnerCounts.text = "";
        level.Touch(level.BallCollider, "OnCollisionEnter");
        Assert.Equal("", (string)finish.WinnerCounts.text);
    }

    [Fact]
    public void PlayerMovementStartsTheRunAndPausesTheMusic()
    {
        // Stale values that Start must reset.
        PlayerMovement.CoinsCollected = 99;
        PlayerMovement.theGameIsRunning = false;
        var level = new Level<GameFinish>(60f, 0, 0);
        Engine.Step();
        Assert.Equal(0, PlayerMovement.CoinsCollected);
        Assert.True(PlayerMovement.theGameIsRunning);
        Assert.True(level.Music.isPlaying);

        PlayerMovement.PauseBGMusic();
        Assert.False(level.Music.isPlaying);
    }

    [Fact]
    public void TimerCountsDownToZeroWhileRunning()
    {
        var level = new Level<GameFinish>(1f, 0, 0);
        Engine.Step(0.25f);
        // One 0.25 s step from 1 s; with GameIsRunning false the next step changes nothing.
        Assert.Equal(0.75f, TimerController.currentTime);
        level.Timer.GameIsRunning = false;
        Engine.Step(0.25f);
        Assert.Equal(0.75f, TimerController.currentTime);

        level.Timer.GameIsRunning = true;
        // 0.75 less 1 would go negative; Math.Max holds it at zero.
        Engine.Step(1f);
        Assert.Equal(0f, TimerController.currentTime);
    }
}

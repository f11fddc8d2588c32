/*
 * Runs the tutorial that a first play enters while Learned is unset, which is mode 0. Each step
 * pauses or nearly stops time until the right control is used, then shows a reward and moves on;
 * the tests check that order, the two finishes, and that time spent after a crash does not count
 * toward the speed achievement.
 */
using UnityEngine;
using Xunit;
using static RaceTests;

public class TutorialTests
{
    static void StartTutorial(Game game)
    {
        game.Run("Menu OnBtnPlay", "MAIN2 OnBtnFrwd", "wait 0.2");
        Assert.True(game.Shown("TutorialMode"));
        Assert.Equal(0, PlayerPrefs.GetInt("GameMode"));
    }

    [Fact]
    public void StepsWaitForAccelerateBrakeAndSteerThenTheFinishReturnsToTheGarage()
    {
        using Game game = new Game();
        StartTutorial(game);
        game.Run("wait 4");
        // The first hint stops time, and pressing the brake does not resume it; only the gas pedal
        // does.
        Assert.Equal("Press the gas pedal", game.Text("Hint1"));
        Assert.True(game.Shown("arrowRight"));
        Assert.Equal(0f, Time.timeScale);
        game.Run("MAIN set_Brake true", "MAIN set_Brake false", "wait 2");
        Assert.Equal(0f, Time.timeScale);

        game.Run("MAIN set_Accelerate true", "MAIN set_Accelerate false");
        Assert.Equal(1f, Time.timeScale);
        Assert.True(game.Shown("Reward0"));
        game.Run("wait 3.2");
        Assert.True(game.Shown("Hint2") && game.Shown("arrowLeft"));
        Assert.Equal(0f, Time.timeScale);

        // The second step wants the brake; after it the third step slows time to nearly zero, not
        // exactly zero, until the car is tilted.
        game.Run("MAIN set_Brake true", "MAIN set_Brake false");
        Assert.True(game.Shown("Reward1"));
        game.Run("wait 4.2");
        Assert.True(game.Shown("Hint3"));
        Assert.True(Time.timeScale < 0.001f);

        game.Run("tilt 0.5", "wait 0.1", "tilt 0");
        Assert.Equal(1f, Time.timeScale);
        Assert.True(game.Shown("Reward2"));
        // Thirty seconds later the finish shows without broken glass and stops time; going back to
        // the garage sets Learned, so the next play opens the level select.
        game.Run("wait 30");
        Assert.True(game.Shown("Hint4") && game.Shown("btnToGarage") && game.Shown("background"));
        Assert.False(game.Shown("brokenGlass"));
        Assert.Equal(0f, Time.timeScale);

        game.Run("Tutorial OnBtnToGarage", "Menu OnBtnPlay", "MAIN2 OnBtnFrwd", "wait 0.2");
        Assert.Equal(1, PlayerPrefs.GetInt("Learned"));
        Assert.Equal("selectLevel", Engine.SceneName);
    }

    [Fact]
    public void ACrashInTheTutorialShowsTheBrokenGlassFinish()
    {
        using Game game = new Game();
        StartTutorial(game);
        NoSpawns(game);
        Place(game, 3, 0, RoadLine.Right);
        game.Run("wait 0.2");
        Assert.True(game.Shown("brokenGlass") && game.Shown("btnToGarage") && game.Shown("Hint4"));
        Assert.False(game.Shown("ResultsPanel"));
    }

    [Fact]
    public void NoSpeedAchievementFromTheTimeAfterACrash()
    {
        using Game game = new Game();
        SignInWithAFastStarter(game);
        // Leaving and reopening the level select enters the tutorial, since Learned is still
        // unset.
        game.Run("MAIN2 OnBtnBack", "MAIN2 OnBtnFrwd", "wait 0.2");
        NoSpawns(game);
        // Accelerate is pressed once more after 4.5 s to pass the gas pedal step, then the brake
        // and tilt steps follow as in the full run.
        game.Run("MAIN set_Accelerate true", "wait 4.5", "MAIN set_Accelerate true", "wait 3.2", "MAIN set_Brake true", "MAIN set_Brake false", "wait 4.2");
        Assert.True(Time.timeScale < 0.001f);
        game.Run("tilt 0.5", "wait 0.1", "tilt 0", "wait 1");
        Assert.True(Player(game).GetCurrentSpeed() >= 150f);
        Place(game, 3, 0, RoadLine.Right);
        game.Run("wait 0.2");
        Assert.True(game.Shown("brokenGlass"));
        // After the crash the game keeps running at full time scale for 22 s with the speed above
        // 150, yet the 20 s speed achievement is not reported.
        game.Run("wait 22");
        Assert.Equal(1f, Time.timeScale);
        Assert.DoesNotContain(Utilities.achievement_150_kmh_in_20_sec, game.Log);
    }
}

/*
 * Drives the level select scene, entered from the garage, through its mode, level and direction
 * steps. The tests check the best-score labels, the chain of Back presses and the loading screen
 * that comes before the race.
 */
using UnityEngine;
using Xunit;

public class LevelSelectTests
{
    /// <summary>
    /// Learned is set so the forward button skips the tutorial, and the 0.2 s wait lets selectLevel
    /// load.
    /// </summary>
    static void ToLevelSelect(Game game)
    {
        PlayerPrefs.SetInt("Learned", 1);
        game.Run("Menu OnBtnPlay", "MAIN2 OnBtnFrwd", "wait 0.2");
        Assert.Equal("selectLevel", Engine.SceneName);
    }

    [Fact]
    public void ModeLevelAndDirectionShowTheBestScores()
    {
        using Game game = new Game();
        ToLevelSelect(game);
        ScoresXml scores = game.Find("MAIN").GetComponent<ScoresXml>();
        // Scores go straight into ScoresXml, and Back then forward reload the labels. The
        // arguments are level (0 City, 1 Sport), mode number and direction number. A mode shows
        // its best over all levels (2000 over 1234.4), 1234.4 shows as 1234, and a slot with no
        // score shows empty text.
        scores.SaveScore(0, 2, 1, 1234.4f);
        scores.SaveScore(1, 2, 3, 2000f);
        scores.SaveScore(0, 1, 0, 50f);
        game.Run("MAIN OnBtnBack", "MAIN2 OnBtnFrwd", "wait 0.2");
        Assert.Equal("50", game.Text("ScoreMode1"));
        Assert.Equal("2000", game.Text("ScoreMode2"));
        Assert.Equal("", game.Text("ScoreMode3"));
        game.Run("MAIN OnBtnMode 2");
        Assert.Equal("1234", game.Text("ScoreLevelCity"));
        Assert.Equal("2000", game.Text("ScoreLevelSport"));
        game.Run("MAIN OnBtnLevel 0");
        Assert.Equal("1234", game.Text("ScoreDirection1"));
        Assert.Equal("", game.Text("ScoreDirection3"));
    }

    [Fact]
    public void BackStepsBackAndFromTheModesReturnsToTheGarage()
    {
        using Game game = new Game();
        ToLevelSelect(game);
        // Back steps from directions to levels, from levels to modes, and from the modes back to
        // garage2.
        game.Run("MAIN OnBtnMode 1", "MAIN OnBtnLevel 1");
        Assert.True(game.Shown("selectDirectionGui"));
        game.Run("MAIN OnBtnBack");
        Assert.True(game.Shown("selectLevelGui"));
        game.Run("MAIN OnBtnBack");
        Assert.True(game.Shown("selectModeGui"));
        game.Run("MAIN OnBtnBack");
        Assert.Equal("garage2", Engine.SceneName);
    }

    [Fact]
    public void TheRaceLoadsAfterTheLoadingScreen()
    {
        using Game game = new Game();
        ToLevelSelect(game);
        // Picking a direction shows the loading screen with Back hidden and exactly one hint
        // active. The race is not loaded after 2.5 s but is after 3.5 s, with NightMode and Sport
        // shown and City hidden.
        game.Run("MAIN OnBtnMode 3", "MAIN OnBtnLevel 1", "MAIN OnBtnDirection 2");
        Assert.True(game.Shown("loadingGui"));
        Assert.False(game.Shown("btnBack"));
        Assert.Single(game.Find("Hints").GetComponent<Hints>().hints, h => h.gameObject.activeSelf);
        game.Run("wait 2.5");
        Assert.Equal("selectLevel", Engine.SceneName);
        game.Run("wait 1");
        Assert.Equal("universal4", Engine.SceneName);
        Assert.True(game.Shown("NightMode") && game.Shown("Sport"));
        Assert.False(game.Shown("City"));
    }
}

/*
 * Checks what is sent to the social service: the best score in a mode goes to that mode's
 * leaderboard, and the money, speed and score achievements are reported only after sign-in. Each
 * race uses the RaceTests helpers and then looks for the expected lines in game.Log.
 */
using UnityEngine;
using Xunit;
using static RaceTests;

public class SocialTests
{
    [Fact]
    public void ABestScoreGoesToItsModesBoard()
    {
        using Game game = new Game();
        game.Run("Menu LogInToSocial");
        StartRace(game, 4);
        NoSpawns(game);
        game.Run("MAIN set_Accelerate true", "wait 3");
        Place(game, 3, 0, RoadLine.Right);
        game.Run("wait 0.2");
        // The saved best is cast to a whole number because the log reports the score that way,
        // here for mode 4's board.
        long best = (long)game.Find("Scores").GetComponent<ScoresXml>().LoadScore(0, 4, 0);
        Assert.True(best > 0);
        Assert.Contains("Social: score " + best + " reported to " + Utilities.leaderboard4, game.Log);
        game.Run("MAIN OnBtnToGarage", "Menu ShowLeaderboard");
        Assert.Contains("  " + Utilities.leaderboard4 + ": " + best, game.Log);
    }

    [Fact]
    public void NothingIsReportedWithoutSigningIn()
    {
        using Game game = new Game();
        game.AddMoney(100000);
        // Money added before sign-in reports nothing; after signing in, adding one more unit is
        // enough to report the 100000 achievement.
        Assert.DoesNotContain(Utilities.achievement_100000_money, game.Log);
        game.Run("Menu LogInToSocial");
        game.AddMoney(1);
        Assert.Contains(Utilities.achievement_100000_money, game.Log);
    }

    [Fact]
    public void TwentySecondsAt150Report()
    {
        using Game game = new Game();
        SignInWithAFastStarter(game);
        StartRace(game, 1);
        NoSpawns(game);
        // Twenty seconds from a standing start are not enough, because part of that time is spent
        // getting up to 150; by 25 seconds the achievement is reported.
        game.Run("MAIN set_Accelerate true", "wait 20");
        Assert.DoesNotContain(Utilities.achievement_150_kmh_in_20_sec, game.Log);
        game.Run("wait 5");
        Assert.Contains(Utilities.achievement_150_kmh_in_20_sec, game.Log);
    }

    [Fact]
    public void FifteenThousandPointsReport()
    {
        using Game game = new Game();
        SignInWithAFastStarter(game);
        StartRace(game, 1);
        NoSpawns(game);
        game.Run("MAIN set_Accelerate true", "wait 3");
        // Keeps overtaking a car placed 8 units ahead at x 3.4 every 0.7 s until the score reaches
        // 15000, then crashes to end the race.
        while (float.Parse(game.Text("ScoreLbl")) < 15000f)
        {
            Place(game, 8, 3.4f, RoadLine.Right);
            game.Run("wait 0.7");
        }
        Place(game, 3, 0, RoadLine.Right);
        game.Run("wait 0.2");
        Assert.Contains(Utilities.achievement_15000_score, game.Log);
    }
}

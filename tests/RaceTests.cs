/*
 * Holds the race-level tests and the shared helpers that the other test classes import with using
 * static. StartRace walks the menus into the race scene, NoSpawns stops automatic traffic, and
 * Place takes a car from the pool and puts it a set distance ahead of the player, so most tests
 * build their traffic by hand in an otherwise empty road. Game.Run takes script lines that name an
 * object and a method, plus wait and tilt steps. The tests then check driving, traffic behaviour,
 * city growth, scoring, the crash results and score saving, and the police car's lights.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;

public class RaceTests
{
    /// <summary>From the garage through the level select, with the control type chosen in the options.</summary>
    internal static void StartRace(Game game, int mode, int level = 0, int direction = 0, int control = 1)
    {
        // Learned set to 1 skips the tutorial, which TutorialTests shows is otherwise entered on
        // the first play; the 0.2 s wait lets the level select load before the mode, level and
        // direction buttons, and 3.2 s lets the race scene come up.
        PlayerPrefs.SetInt("Learned", 1);
        game.Run("Menu OnBtnOptions", "ControlPanel OnBtnControl " + control, "Menu OnBtnBack", "Menu OnBtnPlay", "MAIN2 OnBtnFrwd", "wait 0.2",
            "MAIN OnBtnMode " + mode, "MAIN OnBtnLevel " + level, "MAIN OnBtnDirection " + direction, "wait 3.2");
        Assert.Equal("universal4", Engine.SceneName);
    }

    /// <summary>Signed in, with the free starter car's speed upgraded to its maximum (170 km/h).</summary>
    internal static void SignInWithAFastStarter(Game game)
    {
        // Opens the tuning screen for the starter car, and each pass buys one acceleration upgrade
        // and confirms it.
        game.Run("Menu LogInToSocial", "Menu OnBtnPlay", "MAIN2 OnBtnConfigMode");
        for (int i = 0; i < 4; i++) game.Run("TuningController OnBtnUpgradeAcceleration", "TuningController OnBtnAcceptUpgradeAcceleration");
    }

    internal static PlayerCar Player(Game game) => game.Car.GetComponent<PlayerCar>();
    /// <summary>
    /// A spawn interval of a million seconds means no car appears by itself during a test, so the
    /// only traffic is what Place adds.
    /// </summary>
    internal static void NoSpawns(Game game) => game.Find("MAIN").GetComponent<GameController2>().spawnInterval = 1e6f;

    /// <summary>A car from the pool, placed as TrafficSpawner2 places one.</summary>
    internal static TrafficCar Place(Game game, float ahead, float x, RoadLine roadLine)
    {
        // The position is relative to the player's current z at y 0, so ahead is a distance in
        // front of the car wherever it has got to.
        GameObject car = game.Find("TrafficCars").GetComponent<TrafficCars>().GetCar();
        car.transform.position = new Vector3(x, 0, game.Car.transform.position.z + ahead);
        TrafficCar traffic = car.GetComponent<TrafficCar>();
        traffic.SetRoadLine(roadLine);
        return traffic;
    }

    /// <summary>
    /// Pooled cars stay as children of TrafficCars when unused, so only the enabled ones count as
    /// traffic on the road.
    /// </summary>
    internal static TrafficCar[] Traffic(Game game) => game.Find("TrafficCars").GetComponentsInChildren<TrafficCar>().Where(t => t.enabled).ToArray();

    [Fact]
    public void DriveWithTheButtonsAndTheCameraFollows()
    {
        using Game game = new Game();
        StartRace(game, 1);
        NoSpawns(game);
        PlayerCar car = Player(game);
        // Two seconds of throttle bring the starter to 100 to the nearest unit, and the camera
        // then trails 10 units behind the car's z.
        game.Run("MAIN set_Accelerate true", "wait 2");
        Assert.Equal(100f, car.GetCurrentSpeed(), 0);
        Assert.Equal(car.transform.position.z - 10f, game.Find("Main Camera").transform.position.z, 2);
        game.Run("MAIN set_LeftSteer true", "wait 0.5", "MAIN set_LeftSteer false");
        Assert.True(car.GetPositionX() < -1f);
        // One second of braking with the throttle released takes the speed below 75.
        game.Run("MAIN set_Accelerate false", "MAIN set_Brake true", "wait 1");
        Assert.True(car.GetCurrentSpeed() < 75f);
    }

    [Fact]
    public void TiltSteersWithControlTypeZero()
    {
        using Game game = new Game();
        // Control type 0 makes the steering buttons do nothing, so x stays at 0 until a tilt of
        // 0.5 moves the car more than 1 unit right.
        StartRace(game, 1, control: 0);
        NoSpawns(game);
        PlayerCar car = Player(game);
        game.Run("MAIN set_RightSteer true", "wait 0.5");
        Assert.Equal(0f, car.GetPositionX());
        game.Run("tilt 0.5", "wait 0.5");
        Assert.True(car.GetPositionX() > 1f);
    }

    [Fact]
    public void TrafficFacesAndMovesTheWayTheDirectionSays()
    {
        using Game game = new Game();
        // With direction 1, cars on the left half, x below 0, move toward negative z and face 0
        // degrees, while cars on the right move toward positive z and face 180; in daylight their
        // lights are off and shadows on.
        StartRace(game, 1, direction: 1);
        game.Run("wait 4");
        TrafficCar[] cars = Traffic(game);
        Assert.True(cars.Length >= 2);
        foreach (TrafficCar car in cars)
        {
            bool left = car.transform.position.x < 0;
            Assert.Equal(left ? -1f : 1f, car.direction);
            Assert.Equal(left ? 0f : 180f, car.transform.eulerAngles.y, 1);
            Assert.False(car.lights.activeSelf);
            Assert.True(car.shadow.activeSelf);
        }
        float z = cars[0].transform.position.z;
        game.Run("wait 0.5");
        // Expected z after 0.5 s is z plus direction times speed times 0.5; for example, with
        // direction -1 and speed 20 the car moves 10 units back, checked to the nearest unit.
        Assert.Equal(z + cars[0].direction * cars[0].speed * 0.5f, cars[0].transform.position.z, 0);
    }

    [Fact]
    public void ACarCloseBehindAnotherSlowsToItsSpeed()
    {
        using Game game = new Game();
        StartRace(game, 1);
        NoSpawns(game);
        // Both cars share the lane at x 5.25 and are 8 units apart, 60 and 52 ahead; within 0.2 s
        // the rear car drops to half a unit below the speed of the one in front.
        TrafficCar ahead = Place(game, 60, 5.25f, RoadLine.Right);
        TrafficCar behind = Place(game, 52, 5.25f, RoadLine.Right);
        game.Run("wait 0.2");
        Assert.Equal(ahead.speed - 0.5f, behind.speed);
    }

    [Fact]
    public void TrafficGoesBackToThePoolBehindThePlayer()
    {
        using Game game = new Game();
        StartRace(game, 1);
        NoSpawns(game);
        // An oncoming car 40 units ahead in the left lane is still in use after 2 s and is back in
        // the pool by 5 s, disabled with its Body hidden.
        TrafficCar oncoming = Place(game, 40, -5.25f, RoadLine.Left);
        game.Run("wait 2");
        Assert.True(oncoming.enabled);
        game.Run("wait 3");
        Assert.False(oncoming.enabled);
        Assert.False(oncoming.transform.Find("Body").gameObject.activeSelf);
    }

    [Fact]
    public void TheCityExtendsBlockByBlock()
    {
        using Game game = new Game();
        StartRace(game, 1);
        NoSpawns(game);
        // Forty seconds of throttle take the player past z 1000, and the farthest city build
        // collider must still lie more than 94 units ahead, so blocks were added as the car
        // advanced.
        game.Run("MAIN set_Accelerate true", "wait 40");
        float playerZ = game.Car.transform.position.z;
        Assert.True(playerZ > 1000f);
        float farthest = game.Find("CityBuilder").GetComponentsInChildren<CityBuildCollider>().Max(c => c.transform.position.z);
        Assert.True(farthest > playerZ + 94f);
    }

    [Fact]
    public void ScoresBySpeedOpposingLaneAndOvertakeCombos()
    {
        using Game game = new Game();
        StartRace(game, 1, direction: 1);
        NoSpawns(game);
        game.Run("MAIN set_Accelerate true", "wait 2");
        // At full speed the high speed label shows and the score turns green; staying in the right
        // lane keeps the opposing lane label hidden.
        Assert.True(game.Shown("HighSpeedLbl"));
        Assert.Equal(Color.green, game.Find("ScoreLbl").GetComponent<Text>().color);
        Assert.False(game.Shown("OpposingLaneLbl"));
        // Two cars placed 6 units ahead at x 3.4, a second apart, are each overtaken; the floating
        // messages read +100 then +200, so the second overtake in the combo scores double.
        Place(game, 6, 3.4f, RoadLine.Right);
        game.Run("wait 1");
        Place(game, 6, 3.4f, RoadLine.Right);
        game.Run("wait 1");
        string[] messages = game.Find("FloatingMessages").GetComponentsInChildren<Text>().Select(t => t.text).ToArray();
        Assert.Equal(new[] { "+100", "+200" }, messages);
        // Steering left for half a second puts the car in the opposing lane, and the score label
        // then exceeds 300, more than the two overtakes alone.
        game.Run("MAIN set_LeftSteer true", "wait 0.5", "MAIN set_LeftSteer false");
        Assert.True(game.Shown("OpposingLaneLbl"));
        Assert.True(float.Parse(game.Text("ScoreLbl")) > 300f);
    }

    [Fact]
    public void ACrashEndsTheRaceWithResultsPaidAndTheBestSaved()
    {
        using Game game = new Game();
        StartRace(game, 1);
        NoSpawns(game);
        game.Run("MAIN set_Accelerate true", "wait 3");
        Place(game, 3, 0, RoadLine.Right);
        game.Run("wait 0.2");
        Assert.True(Player(game).crashed);
        Assert.True(game.Shown("ResultsPanel") && game.Shown("highscoreLabel"));
        // A crash opens the results, marks a new best and sets the time scale to 0.
        Assert.Equal(0f, Time.timeScale);
        int cash = int.Parse(game.Text("yourCash"));
        Assert.True(cash > 0 && int.Parse(game.Text("totalDistance")) > 50);
        // The wallet ends up equal to the cash shown, so a fresh Game starts with no money and the
        // race pays exactly this amount.
        Assert.Equal(cash, game.Money);
        string score = game.Text("yourScores");
        // The middle argument of LoadScore carries the mode, so the best is stored for mode 1 and
        // the mode 4 slot stays at 0; the shown score matches the saved one rounded to a whole
        // number.
        Assert.Equal(score, game.Find("Scores").GetComponent<ScoresXml>().LoadScore(0, 1, 0).ToString("0."));
        Assert.Equal(0f, game.Find("Scores").GetComponent<ScoresXml>().LoadScore(0, 4, 0));

        // Returning to the garage puts the time scale back to 1, and the money label, with its
        // spaces removed, shows the cash earned.
        game.Run("MAIN OnBtnToGarage", "Menu OnBtnPlay");
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(cash.ToString(), game.Text("lblMoney").Replace(" ", ""));
        game.Run("MAIN2 OnBtnFrwd", "wait 0.2");
        // The level select shows the saved best under the mode 1 entry.
        Assert.Equal(score, game.Text("ScoreMode1"));
    }

    [Fact]
    public void AWorseScoreIsNotSaved()
    {
        using Game game = new Game();
        StartRace(game, 1);
        // A saved best of 5000 is higher than the race below can reach, because a car placed 3
        // units ahead crashes the player at once.
        game.Find("Scores").GetComponent<ScoresXml>().SaveScore(0, 1, 0, 5000f);
        game.Run("MAIN OnBtnToGarage");
        StartRace(game, 1);
        NoSpawns(game);
        Place(game, 3, 0, RoadLine.Right);
        game.Run("wait 0.2");
        Assert.True(game.Shown("ResultsPanel"));
        Assert.False(game.Shown("highscoreLabel"));
        Assert.Equal(5000f, game.Find("Scores").GetComponent<ScoresXml>().LoadScore(0, 1, 0));
    }

    [Fact]
    public void TheShadowFollowsTheCarAndThePoliceCarsLightsTakeTurns()
    {
        using Game game = new Game();
        StartRace(game, 1);
        // The steering moves the car left and forward, and the shadow keeps the same x and z just
        // 0.005 above the car.
        game.Run("MAIN set_Accelerate true", "MAIN set_LeftSteer true", "wait 0.5", "MAIN set_LeftSteer false");
        Vector3 car = game.Car.transform.position, shadow = game.Find("PlayerShadow").transform.position;
        Assert.True(car.x < -1f && car.z > 2f);
        Assert.Equal(new[] { car.x, car.y + 0.005f, car.z }, new[] { shadow.x, shadow.y, shadow.z });
        // Polls every quarter second, up to 10 s, until the siren appears.
        for (int i = 0; i < 40 && !game.Shown("Siren"); i++) game.Run("wait 0.25");
        string lights = "";
        // Five samples a quarter second apart must each show exactly one of the blue or red
        // lights, and both colours must appear across them.
        for (int i = 0; i < 5; i++)
        {
            game.Run("wait 0.25");
            lights += (game.Shown("BlueLight") ? "B" : "") + (game.Shown("RedLight") ? "R" : "") + " ";
        }
        Assert.Matches("^(B |R ){5}$", lights);
        Assert.Contains("B", lights);
        Assert.Contains("R", lights);
    }
}

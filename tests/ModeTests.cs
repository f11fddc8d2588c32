/*
 * Exercises each race mode started through RaceTests.StartRace, with modes 1 to 6 reached by their
 * button index. Most tests check what a mode switches on in the scene: skybox, ambient light,
 * rain, city block choice, night materials, camera grayscale. Two tests drive the car and place
 * pooled traffic with the shared helpers to check how bonus lives are gained and spent.
 */
using System.Linq;
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using Xunit;
using static RaceTests;

public class ModeTests
{
    [Fact]
    public void FreeRideAndArcadeSetTheirSkies()
    {
        using Game game = new Game();
        // Mode 1 is free ride with the day sky at ambient 1.5; going back to the garage lets the
        // same Game start a second race in mode 4, arcade.
        StartRace(game, 1);
        Assert.Equal("Skyboxes/Day", RenderSettings.skybox.name);
        Assert.Equal(1.5f, RenderSettings.ambientIntensity);
        game.Run("MAIN OnBtnToGarage");
        StartRace(game, 4);
        Assert.True(game.Shown("ArcadeMode"));
        Assert.False(game.Shown("FreeRideMode"));
        Assert.Equal("Skyboxes/Arcade", RenderSettings.skybox.name);
    }

    [Fact]
    public void RainTurnsOnTheRainAndSwapsTheCityBlocks()
    {
        using Game game = new Game();
        // Mode 2 on the default level 0 both enables the Rain component and replaces the first
        // city block set with indices 8 to 11.
        StartRace(game, 2);
        Assert.True(game.Find("Rain").GetComponent<Rain>().enabled);
        Assert.Equal("Skyboxes/Rain", RenderSettings.skybox.name);
        Assert.Equal(0.75f, RenderSettings.ambientIntensity);
        Assert.Equal(new[] { 8, 9, 10, 11 }, game.Find("CityBuilder").GetComponent<CityBuilder>().cityBlock1Num);
    }

    [Fact]
    public void RainOnTheSportLevelKeepsItsBlocks()
    {
        using Game game = new Game();
        // On level 1 the rain still runs but the block set stays at 0 to 3, so the swap depends on
        // the level as well as the mode.
        StartRace(game, 2, level: 1);
        Assert.True(game.Find("Rain").GetComponent<Rain>().enabled);
        Assert.Equal(new[] { 0, 1, 2, 3 }, game.Find("CityBuilder").GetComponent<CityBuilder>().cityBlock1Num);
    }

    [Fact]
    public void NightUsesTheNightMaterialsAndTrafficLights()
    {
        using Game game = new Game();
        StartRace(game, 3);
        Assert.Equal("Skyboxes/Night", RenderSettings.skybox.name);
        // Every road piece carrying MaterialChange must end up with a material whose name ends in
        // Night.
        Assert.All(game.Find("CityBuilder").GetComponentsInChildren<MaterialChange>(),
            road => Assert.EndsWith("Night", road.GetComponent<Renderer>().material.name));
        // NoSpawns is not called here, so three seconds let the spawner bring in traffic; at night
        // each car shows its lights and hides its shadow, the reverse of the day check in
        // RaceTests.
        game.Run("wait 3");
        TrafficCar[] cars = Traffic(game);
        Assert.NotEmpty(cars);
        Assert.All(cars, car => Assert.True(car.lights.activeSelf && !car.shadow.activeSelf));
    }

    [Fact]
    public void TankSuppliesGiveABonusLifeThatAHitSpends()
    {
        using Game game = new Game();
        // Mode 5 has the tank supplies; with spawning stopped, only cars placed by the test can
        // hit the player.
        StartRace(game, 5);
        NoSpawns(game);
        PlayerCar car = Player(game);
        Assert.Equal(0, car.bonusLife);
        // Six seconds of throttle carry the car past z 150, and along the way it gains exactly one
        // bonus life.
        game.Run("MAIN set_Accelerate true", "wait 6");
        Assert.True(car.transform.position.z > 150f);
        Assert.Equal(1, car.bonusLife);
        // A car 3 units ahead in the player's lane at x 0 is hit within 0.2 s; the bonus life
        // absorbs it, the hit car is disabled and the count drops back to 0.
        TrafficCar hit = Place(game, 3, 0, RoadLine.Right);
        game.Run("wait 0.2");
        Assert.False(car.crashed);
        Assert.False(hit.enabled);
        Assert.Equal(0, car.bonusLife);
        // With no life left, the same kind of hit now crashes the car and opens the results.
        Place(game, 3, 0, RoadLine.Right);
        game.Run("wait 0.2");
        Assert.True(car.crashed);
        Assert.True(game.Shown("ResultsPanel"));
    }

    [Fact]
    public void ATruckSpendsItsBonusLifeAndFiveKnockedOutCarsReportTheAchievement()
    {
        using Game game = new Game();
        // Sign-in comes first because SocialTests shows achievements are not reported while signed
        // out; the 40000 pays for the car one step back from the starter.
        game.AddMoney(40000);
        game.Run("Menu LogInToSocial", "Menu OnBtnPlay", "MAIN2 OnBtnPrev", "MAIN2 OnBtnBuyCar", "MAIN2 OnBtnPlayerAcceptBuyCar");
        StartRace(game, 1);
        NoSpawns(game);
        PlayerCar car = Player(game);
        // The bought truck starts a race with one bonus life; raising it to 5 allows five hits
        // without a crash.
        Assert.Equal(1, car.bonusLife);
        car.bonusLife = 5;
        // Four knocked-out cars are one short of the achievement; the fifth reports it, and the
        // car is still not crashed because each hit spent a life.
        for (int i = 0; i < 4; i++) { Place(game, 3, 0, RoadLine.Right); game.Run("wait 0.2"); }
        Assert.DoesNotContain(Utilities.achievement_destroy_5_cars, game.Log);
        Place(game, 3, 0, RoadLine.Right);
        game.Run("wait 0.2");
        Assert.Contains(Utilities.achievement_destroy_5_cars, game.Log);
        Assert.False(car.crashed);
    }

    [Fact]
    public void RetroPutsGrayscaleOnTheCamera()
    {
        using Game game = new Game();
        // Mode 6, retro, enables the Grayscale effect on the main camera with its shader and uses
        // its own sky.
        StartRace(game, 6);
        Grayscale grayscale = game.Find("Main Camera").GetComponent<Grayscale>();
        Assert.True(grayscale.enabled);
        Assert.Equal("Shaders/Grayscale", grayscale.shader.name);
        Assert.Equal("Skyboxes/Retro", RenderSettings.skybox.name);
    }
}

/*
 * Builds the race scene and the prefabs it loads. RegisterRacePrefabs registers three traffic car
 * kinds, one block prefab for each name in CityBlocks and SportBlocks, and the floating message.
 * Universal4 creates the MAIN object with the game controller, the two levels, the inactive mode
 * objects, the traffic pool, spawner and destroyer, and the canvas with the tutorial and score
 * interface. The block name lists and LaneX are shared between prefabs and scene, so a block index
 * in a builder or mode is a position in those lists.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnitySampleAssets.Utility;

/// <summary>The race scene universal4 (also the tutorial's, with GameMode 0) and its prefabs.</summary>
public static partial class Scenes
{
    /// <summary>
    /// Eight entries with repeats: three Sedan, four Van, one Police. The pool size below is set to
    /// this length.
    /// </summary>
    static readonly string[] TrafficNames = { "Sedan", "Van", "Police", "Van", "Sedan", "Van", "Sedan", "Van" };
    /// <summary>
    /// Indexes 0 to 7 are City0 to City7 and 8 to 11 are CityRain0 to CityRain3. RainMode's block
    /// numbers 8 to 11 therefore name the rain blocks.
    /// </summary>
    static readonly string[] CityBlocks = Enumerable.Range(0, 8).Select(i => "City" + i).Concat(Enumerable.Range(0, 4).Select(i => "CityRain" + i)).ToArray();
    static readonly string[] SportBlocks = Enumerable.Range(0, 8).Select(i => "Sport" + i).ToArray();
    /// <summary>
    /// Four lanes 3.5 apart, symmetric about x = 0. Spawn points use all four, and the tank
    /// supplies use LaneX[2], which is 1.75.
    /// </summary>
    static readonly float[] LaneX = { -5.25f, -1.75f, 1.75f, 5.25f };

    static void RegisterRacePrefabs()
    {
        Engine.RegisterPrefab("Traffic/Sedan", () => TrafficCar("Sedan", V(2, 1.5f, 4.5f), 12));
        Engine.RegisterPrefab("Traffic/Van", () => TrafficCar("Van", V(2.2f, 2.2f, 5.5f), 10));
        // The police car is a sedan-sized traffic car with changeColor off and a Siren child
        // carrying its two light meshes 0.8 apart.
        Engine.RegisterPrefab("Traffic/Police", () =>
        {
            GameObject car = TrafficCar("Police", V(2, 1.5f, 4.5f), 12);
            car.GetComponent<TrafficCar>().changeColor = false;
            police_lights siren = Add<police_lights>("Siren", car.transform);
            siren.delay = 1;
            siren.blueLight = Mesh("BlueLight", siren.transform, V(-0.4f, 1.6f, 0));
            siren.redLight = Mesh("RedLight", siren.transform, V(0.4f, 1.6f, 0));
            return car;
        });
        // Each iteration's block is captured separately, so the 20 lambdas build 20 differently
        // named blocks.
        foreach (string block in CityBlocks.Concat(SportBlocks))
            Engine.RegisterPrefab("Levels/" + block, () => Block(block));
        Engine.RegisterPrefab("GUI/FloatingMessage", () =>
        {
            // RectTransform and Text are given at construction, so the message has a UI transform
            // from the start.
            GameObject msg = new GameObject("FloatingMessage", typeof(RectTransform), typeof(Text));
            msg.GetComponent<Text>().color = Color.yellow;
            msg.AddComponent<FloatingMessages>();
            return msg;
        });
    }

    /// <summary>
    /// Traffic car: body, four wheels, lights and shadow meshes, a solid box, a wider trigger box
    /// and a SafetyDistance trigger ahead, with the given speed.
    /// </summary>
    static GameObject TrafficCar(string name, Vector3 size, float speed)
    {
        GameObject car = Obj(name);
        car.tag = "TrafficCar";
        TrafficCar traffic = car.AddComponent<TrafficCar>();
        traffic.speed = speed;
        // The first five palette colours, which leave out black.
        traffic.color = Palette.Take(5).ToArray();
        traffic.colorableParts = new[] { Mesh("Body", car.transform, V(0, size.y / 2, 0)).transform };
        // Trace: i=0 gives (-0.9, 1.4), i=1 (0.9, 1.4), i=2 (-0.9, -1.4), i=3 (0.9, -1.4), the
        // same corners as the player's wheels.
        traffic.wheels = Enumerable.Range(0, 4).Select(i => Mesh("Wheel" + i, car.transform, V(i % 2 == 0 ? -0.9f : 0.9f, 0.3f, i < 2 ? 1.4f : -1.4f))).ToArray();
        traffic.wheelDirection = Vector3.right;
        // At the -z end, half the car's length from its centre.
        traffic.lights = Mesh("Lights", car.transform, V(0, 0.8f, -size.z / 2));
        traffic.shadow = Mesh("Shadow", car.transform, V(0, 0.01f, 0));
        // The centre is raised by half the height, so the box's bottom rests at y = 0.
        BoxCollider solid = car.AddComponent<BoxCollider>();
        solid.center = V(0, size.y / 2, 0);
        solid.size = size;
        // A trigger 3 m wider than the solid box, with the same height and length: a sedan's 2 m
        // becomes 5 m.
        BoxCollider wide = car.AddComponent<BoxCollider>();
        wide.isTrigger = true;
        wide.center = solid.center;
        wide.size = V(size.x + 3f, size.y, size.z);
        car.AddComponent<Rigidbody>();
        // The model faces -z, so ahead is -z until SetRoadLine turns it.
        GameObject safety = Obj("SafetyDistance", car.transform);
        safety.AddComponent<SafetyDistance>();
        BoxCollider ahead = safety.AddComponent<BoxCollider>();
        ahead.isTrigger = true;
        // Starts at the front face and reaches 8 m beyond it. For a sedan, z of 4.5: centre -2.25
        // - 4 = -6.25, spanning -2.25 to -10.25.
        ahead.center = V(0, size.y / 2, -size.z / 2 - 4f);
        ahead.size = V(1.5f, 1, 8);
        return car;
    }

    /// <summary>A 94 m city block: road with day and night materials, buildings, and the trigger that builds the next block.</summary>
    static GameObject Block(string name)
    {
        // The road's centre at z 47 makes the block span 0 to 94, the same 94 as the builder's
        // offset.
        GameObject block = Obj(name);
        GameObject road = Mesh("Road", block.transform, V(0, 0, 47));
        MaterialChange change = road.AddComponent<MaterialChange>();
        // Materials are looked up by the block name plus Day or Night, for example
        // Materials/City0Day.
        change.dayMaterial = (Material)Resources.Load("Materials/" + name + "Day", typeof(Material));
        change.nightMaterial = (Material)Resources.Load("Materials/" + name + "Night", typeof(Material));
        // The road starts with the day material.
        road.GetComponent<Renderer>().sharedMaterial = change.dayMaterial;
        Mesh("Buildings", block.transform, V(12, 5, 47));
        // A 16 x 4 x 2 trigger across the road, 10 m into the block.
        GameObject trigger = Obj("BuildTrigger", block.transform);
        trigger.AddComponent<CityBuildCollider>();
        BoxCollider box = trigger.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.center = V(0, 1, 10);
        box.size = V(16, 4, 2);
        return block;
    }

    /// <summary>
    /// Levels are created inactive. The builder's first and second block number sets, 0 to 3 and 4
    /// to 7, index the given list, so for Sport they are Sport0 to Sport3 and Sport4 to Sport7.
    /// City never reaches its rain blocks this way; only RainMode's own numbers do.
    /// </summary>
    static GameObject Level(string name, Transform parent, string[] blocks)
    {
        GameObject level = Obj(name, parent, false);
        level.AddComponent<GameLevel>();
        CityBuilder builder = Add<CityBuilder>("CityBuilder", level.transform);
        builder.tag = "CityBuilder";
        builder.cityBlockName = blocks;
        builder.cityBlock1Num = new[] { 0, 1, 2, 3 };
        builder.cityBlock2Num = new[] { 4, 5, 6, 7 };
        builder.offsetV3 = V(0, 0, 94);
        return level;
    }

    static void Universal4()
    {
        GameObject main = Obj("MAIN");
        main.tag = "MAIN";
        main.AddComponent<InputController>();
        main.AddComponent<PlayerMoney>();
        GUIController gui = main.AddComponent<GUIController>();
        GameController2 game = main.AddComponent<GameController2>();
        // The same name order as the garage, so a car's position in the garage list matches its
        // position here.
        game.carsPrefabName = CarNames;
        game.spawnInterval = 1.5f;

        GameObject scores = Obj("Scores");
        scores.AddComponent<ScoresXml>();
        scores.AddComponent<Scores>();

        // Four inactive store wheels. TuningController gets the same objects as GameObjects.
        WheelsStore store = Add<WheelsStore>("WheelsStore");
        store.wheels = Children(store.gameObject, "StoreWheel", 4, false).Select(w => w.transform).ToArray();
        GameObject tuningObj = Obj("TuningController");
        tuningObj.AddComponent<UpgradesXml>();
        tuningObj.AddComponent<TuningController>().wheels = store.wheels.Select(w => w.gameObject).ToArray();

        // The starting position equals the FollowTarget offset, so the first follow step keeps the
        // same view distance.
        GameObject cam = Obj("Main Camera");
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        cam.transform.position = V(0, 7.5f, -10);
        cam.transform.eulerAngles = V(20, 0, 0);
        cam.AddComponent<FollowTarget>().offset = V(0, 7.5f, -10);

        // No parent, so it is placed at the world origin.
        Mesh("PlayerShadow", null, V(0, 0, 0)).AddComponent<CamFixTo>();

        GameObject levels = Obj("Levels");
        // gameLevels order is City, then Sport.
        game.gameLevels = new[] { Level("City", levels.transform, CityBlocks), Level("Sport", levels.transform, SportBlocks) };

        GameObject modes = Obj("Modes");
        // Each mode is an inactive child of Modes.
        T Mode<T>(string name) where T : MonoBehaviour => Add<T>(name, modes.transform, false);
        TutorialMode tutorialMode = Mode<TutorialMode>("TutorialMode");
        tutorialMode.skyBoxMaterialName = "Day";
        FreeRideMode freeRide = Mode<FreeRideMode>("FreeRideMode");
        freeRide.skyBoxMaterialName = "Day";
        RainMode rain = Mode<RainMode>("RainMode");
        rain.skyBoxMaterialName = "Rain";
        // RainMode's first set names the four rain blocks, 8 to 11 in CityBlocks, and keeps City4
        // to City7 for the second set.
        rain.cityBlock1Num = new[] { 8, 9, 10, 11 };
        rain.cityBlock2Num = new[] { 4, 5, 6, 7 };
        // Night and Arcade reuse FreeRideMode and differ only by skybox name.
        FreeRideMode night = Mode<FreeRideMode>("NightMode");
        night.skyBoxMaterialName = "Night";
        FreeRideMode arcade = Mode<FreeRideMode>("ArcadeMode");
        arcade.skyBoxMaterialName = "Arcade";
        TankMode tank = Mode<TankMode>("TankMode");
        tank.skyBoxMaterialName = "Desert";
        // Five supplies in lane LaneX[2] at z = 150, 400, 650, 900 and 1150. As children of the
        // inactive tank mode they are inactive in the hierarchy along with it.
        for (int i = 0; i < 5; i++)
        {
            Supply supply = Add<Supply>("Supply" + i, tank.transform);
            supply.speed = 90;
            supply.direction = Vector3.up;
            supply.transform.position = V(LaneX[2], 1, 150 + 250 * i);
            BoxCollider box = supply.gameObject.AddComponent<BoxCollider>();
            box.isTrigger = true;
            box.size = V(3, 2, 3);
        }
        RetroMode retro = Mode<RetroMode>("RetroMode");
        retro.skyBoxMaterialName = "Retro";
        retro.grayscaleShader = (Shader)Resources.Load("Shaders/Grayscale", typeof(Shader));
        // This array order sets each mode's index: tutorial 0, free ride 1, rain 2, night 3,
        // arcade 4, tank 5, retro 6.
        game.gameModes = new GameObject[] { tutorialMode.gameObject, freeRide.gameObject, rain.gameObject, night.gameObject, arcade.gameObject, tank.gameObject, retro.gameObject };

        TrafficCars traffic = Add<TrafficCars>("TrafficCars");
        traffic.trafficCarPrefabName = TrafficNames;
        // Pool size eight, one slot per name in TrafficNames.
        traffic.trafficCarPoolSize = TrafficNames.Length;
        traffic.initPos = V(0, 0, -1000);
        TrafficSpawner2 spawner = Add<TrafficSpawner2>("TrafficSpawner");
        spawner.offsetZ = 120;
        spawner.trafficCars = traffic;
        // One spawn point per lane, as a child of the spawner at that lane's x, in LaneX order.
        spawner.spawnPoint = LaneX.Select((x, i) =>
        {
            Transform point = Obj("SpawnPoint" + i, spawner.transform).transform;
            point.localPosition = V(x, 0, 0);
            return point;
        }).ToArray();
        game.trafficSpawner = spawner;
        // A 30 x 10 x 2 trigger wall; offsetZ is -30, against the spawner's 120.
        TrafficDestroyer destroyer = Add<TrafficDestroyer>("TrafficDestroyer");
        destroyer.offsetZ = -30;
        BoxCollider wall = destroyer.gameObject.AddComponent<BoxCollider>();
        wall.isTrigger = true;
        wall.size = V(30, 10, 2);

        // The Rain component is added but disabled.
        Add<Rain>("Rain").enabled = false;

        GameObject canvas = Obj("Canvas");
        // The tutorial starts disabled. Its hints and rewards are inactive labels, and Fill
        // creates its remaining fields as inactive children too.
        Tutorial tutorial = Add<Tutorial>("Tutorial", canvas.transform);
        tutorial.enabled = false;
        string[] hintTexts = { "Hi! Let's learn to drive", "Press the gas pedal", "Press the brake", "Tilt or press the arrows to steer", "Well done!" };
        tutorial.hints = hintTexts.Select((t, i) => Label("Hint" + i, tutorial.transform, t, false).gameObject).ToArray();
        string[] rewardTexts = { "Good acceleration!", "Good braking!", "Good steering!" };
        tutorial.rewards = rewardTexts.Select((t, i) => Label("Reward" + i, tutorial.transform, t, false).gameObject).ToArray();
        Fill(tutorial, tutorial.transform, false);

        gui.scoreLbl = Label("ScoreLbl", canvas.transform, "0");
        gui.highSpeedLbl = Label("HighSpeedLbl", canvas.transform, "", false);
        gui.opposingLaneLbl = Label("OpposingLaneLbl", canvas.transform, "", false);
        // This load finds the GUI/FloatingMessage prefab because Register registers prefabs before
        // any scene is loaded.
        gui.floatingMessagePrefab = (GameObject)Resources.Load("GUI/FloatingMessage");
        gui.floatingMessagesParent = Obj("FloatingMessages", canvas.transform).transform;
        // The results panel starts inactive. Fill creates its children active, but they stay
        // hidden with the panel.
        gui.resultsPanel = Obj("ResultsPanel", canvas.transform, false);
        gui.resultsPanel.AddComponent<Pause>();
        Fill(gui, gui.resultsPanel.transform);
        // highscoreLabel exists only after the Fill above creates it, so this must follow Fill.
        gui.highscoreLabel.text = "New highscore!";
        gui.highscoreLabel.gameObject.SetActive(false);
    }
}

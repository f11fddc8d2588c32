/*
 * Registers the four scenes and every prefab with the engine, and builds the splash, garage and
 * level-select scenes in code. Scene builders create objects through Obj and Add, set component
 * fields directly or by reflection where field names come from strings, and then call Fill to
 * create a child for every public interface field still unset. The code after each Fill, which
 * sets text or hides objects, depends on Fill having run. The name constants link the scenes:
 * splash leads to the garage, and the garage leads to level select, or to the race for the
 * tutorial.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scenes as their scene files would hold them: each builds its objects with the game's
/// components and the field values set in the editor. Prefabs are in Prefabs.cs.
/// </summary>
public static partial class Scenes
{
    /// <summary>
    /// Scene keys passed to Engine.RegisterScene and used as next-scene names inside the scenes.
    /// </summary>
    public const string First = "splash";
    public const string Garage = "garage2";
    public const string SelectLevel = "selectLevel";
    public const string Race = "universal4";

    /// <summary>
    /// Guards Register so a second call adds nothing twice.
    /// </summary>
    static bool registered;

    public static void Register()
    {
        if (registered) return;
        registered = true;
        Engine.RegisterScene(First, Splash);
        Engine.RegisterScene(Garage, Garage2);
        Engine.RegisterScene(SelectLevel, LevelSelect);
        Engine.RegisterScene(Race, Universal4);
        RegisterPrefabs();
    }

    // ---- helpers ----

    static GameObject Obj(string name, Transform parent = null, bool active = true)
    {
        // SetParent with worldPositionStays false keeps the new object's identity local transform
        // under its parent. Deactivation comes after parenting.
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        if (!active) go.SetActive(false);
        return go;
    }

    static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component =>
        Obj(name, parent, active).AddComponent<T>();

    static Text Label(string name, Transform parent, string text = "", bool active = true)
    {
        Text t = Add<Text>(name, parent, active);
        t.text = text;
        return t;
    }

    /// <summary>
    /// Adds a Text to an object that Fill created for a GameObject field.
    /// </summary>
    static GameObject WithText(GameObject go, string text)
    {
        go.AddComponent<Text>().text = text;
        return go;
    }

    static Vector3 V(float x, float y, float z) => new Vector3(x, y, z);

    /// <summary>Each unassigned public GameObject, Transform, Text, Image or Slider field gets a child named after the field.</summary>
    static void Fill(Component c, Transform parent, bool active = true)
    {
        // Only public instance fields are read, inherited ones included.
        foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            // The check uses Unity's bool conversion, so a destroyed object counts as unset. A
            // null value fails the pattern and falls through to the type check.
            if (f.GetValue(c) is UnityEngine.Object assigned && assigned) continue;
            Type t = f.FieldType;
            if (t != typeof(GameObject) && t != typeof(Transform) && t != typeof(Text) && t != typeof(Image) && t != typeof(Slider)) continue;
            GameObject child = Obj(f.Name, parent, active);
            // A GameObject field gets the child itself, a Transform field gets its transform, and
            // a Text, Image or Slider field gets a new component of that type. For example, an
            // unset Text field named scoreLbl gets a child scoreLbl with a Text.
            f.SetValue(c, t == typeof(GameObject) ? child : t == typeof(Transform) ? child.transform : (object)child.AddComponent(t));
        }
    }

    /// <summary>
    /// Children named prefix0, prefix1 and so on, in index order.
    /// </summary>
    static GameObject[] Children(GameObject parent, string prefix, int count, bool active = true) =>
        Enumerable.Range(0, count).Select(i => Obj(prefix + i, parent.transform, active)).ToArray();

    /// <summary>
    /// A root object with an AudioSource, named as given.
    /// </summary>
    static AudioSource Audio(string name) => Add<AudioSource>(name);

    /// <summary>A Localization object with its English and Russian children.</summary>
    static Localization Localized(string name, Transform parent, string en, string ru)
    {
        Localization l = Add<Localization>(name, parent);
        l.en = Label("en", l.transform, en).gameObject;
        l.ru = Label("ru", l.transform, ru).gameObject;
        return l;
    }

    // ---- splash ----

    static void Splash()
    {
        // The fader's Image is on a canvas child, and the fader's next scene is the garage.
        GameObject canvas = Obj("Canvas");
        GameObject logo = Obj("ScreenFader", canvas.transform);
        logo.AddComponent<Image>();
        logo.AddComponent<ScreenFader>().nextLevelName = Garage;
        Add<Patches>("Patches").newVersionCode = 2;
        Add<Localizator>("Localizator");
        Add<Social2>("Social2");
        AdsManager ads = Add<AdsManager>("AdsManager");
        ads.market = AdsManager.Market.GooglePlay;
        ads.developerId = "YOUR_DEVELOPER_ID";
    }

    // ---- garage2: the main menu and the garage ----

    static void Garage2()
    {
        // Single players, handed to MenuController as one-element arrays below.
        AudioSource sound = Audio("SoundPlayer"), music = Audio("MusicPlayer");
        GameObject cam = Obj("Main Camera");
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        cam.transform.position = V(0, 3, -8);

        GameObject camPoints = Obj("CamPoints");
        // Five camera points named CamPoint1 to CamPoint5. Pitch rises by 5 per point: 10 for the
        // first, 30 for the last.
        Transform[] camPoint = new Transform[5];
        Vector3[] camPos = { V(0, 2.5f, -7), V(0, 3, -8), V(-4, 2, -5), V(5, 2, 0), V(0, 6, -6) };
        for (int i = 0; i < 5; i++)
        {
            camPoint[i] = Obj("CamPoint" + (i + 1), camPoints.transform).transform;
            camPoint[i].position = camPos[i];
            camPoint[i].eulerAngles = V(10 + 5 * i, 0, 0);
        }

        // The fan's mesh has no parent, so it sits at world (0, 6, 0).
        Rotate fan = Mesh("CeilingFan", null, V(0, 6, 0)).AddComponent<Rotate>();
        fan.direction = Vector3.up;
        fan.speed = 90;

        Podium podium = Add<Podium>("Podium");
        podium.direction = Vector3.up;
        podium.speed = 15;
        // Cars are placed under the podium, so they turn with it.
        Transform carsParent = Obj("Cars", podium.transform).transform;

        WheelsStore store = Add<WheelsStore>("WheelsStore");
        store.wheels = Children(store.gameObject, "StoreWheel", 4, false).Select(w => w.transform).ToArray();
        // The store wheels get renderers here, unlike in the race scene.
        foreach (Transform w in store.wheels) w.gameObject.AddComponent<MeshRenderer>();

        GameObject tuningObj = Obj("TuningController");
        tuningObj.AddComponent<UpgradesXml>();
        TuningController tuning = tuningObj.AddComponent<TuningController>();
        tuning.isGarage = true;
        tuning.wheels = store.wheels.Select(w => w.gameObject).ToArray();

        // The menu starts active, while the garage interface and options start hidden.
        GameObject menuGui = Obj("MenuGui");
        GameObject garageGui = Obj("GarageGui", null, false);
        GameObject options = Obj("Options", null, false);

        // The garage: MAIN2 tagged MAIN.
        GameObject main2 = Obj("MAIN2");
        main2.tag = "MAIN";
        GarageGUIController gui = main2.AddComponent<GarageGUIController>();
        // Bars are made under the garage interface first and then moved under configModePanel once
        // it exists.
        gui.accelerationBar = Bar("AccelerationBar", garageGui.transform);
        gui.handlingBar = Bar("HandlingBar", garageGui.transform);
        gui.brakingBar = Bar("BrakingBar", garageGui.transform);
        gui.configModePanel = Obj("configModePanel", garageGui.transform);
        foreach (GameObject bar in new[] { gui.accelerationBar, gui.handlingBar, gui.brakingBar }) bar.transform.SetParent(gui.configModePanel.transform, false);
        // Six colour buttons, the same count as Palette.
        PaintModePanel paint = Obj("paintModePanel", garageGui.transform, false).AddComponent<PaintModePanel>();
        paint.btnOpacity = 0.8f;
        paint.buttons = Children(paint.gameObject, "BtnColor", 6);
        foreach (GameObject b in paint.buttons) b.AddComponent<Image>();
        gui.paintModePanel = paint.gameObject;
        gui.lockIcon = Obj("lockIcon", garageGui.transform);
        Label("Price", gui.lockIcon.transform);
        foreach (string dialog in new[] { "dialogUpgradeAcceleration", "dialogUpgradeHandling", "dialogUpgradeBraking" })
        {
            GameObject d = Obj(dialog, garageGui.transform, false);
            Label("Price", d.transform);
            // Field names come from strings; each must name a public field of GarageGUIController,
            // or GetField returns null and SetValue fails.
            typeof(GarageGUIController).GetField(dialog).SetValue(gui, d);
        }
        // The buttons and unit panels that the scene holds inside their mode panels.
        gui.carModePanel = Obj("carModePanel", garageGui.transform);
        gui.tuningModePanel = Obj("tuningModePanel", garageGui.transform);
        gui.selectTunePanel = Obj("selectTunePanel", garageGui.transform);
        foreach (string name in new[] { "btnBuyTune", "lblSelectTune", "btnSelectTune" })
            typeof(GarageGUIController).GetField(name).SetValue(gui, Obj(name, gui.selectTunePanel.transform));
        foreach (string name in new[] { "maxAcceleration", "buyAcceleration", "maxBraking", "buyBraking", "maxHandling", "buyHandling" })
            typeof(GarageGUIController).GetField(name).SetValue(gui, Obj(name, gui.configModePanel.transform));
        foreach (string name in new[] { "carModePanel2Unit", "carModePanel3Unit", "carModePanel0Unit" })
            typeof(GarageGUIController).GetField(name).SetValue(gui, Obj(name, gui.carModePanel.transform));
        foreach (string name in new[] { "tuningModePanel3Unit", "tuningModePanel2Unit", "tuningModePanel1Unit", "tuningModePanel0Unit" })
            typeof(GarageGUIController).GetField(name).SetValue(gui, Obj(name, gui.tuningModePanel.transform));
        // Runs after the explicit assignments, so Fill creates only the fields still empty.
        Fill(gui, garageGui.transform);
        // These fields were created by Fill as GameObjects and get their Text here. PlayerMoney's
        // moneyTxt reads lblMoney's Text just below, so this must come first.
        WithText(gui.lblMoney, "");
        WithText(gui.tierLbl, "");
        WithText(gui.oneBonusLifeLbl, "One bonus life");
        // Fill creates children active, so these dialogs, the shop and the loading label are
        // hidden after creation.
        foreach (GameObject hidden in new[] { gui.dialogBuyCar, gui.dialogBuyTune, gui.dialogNoMoney, gui.dialogUpgradedToMax, gui.dialogRewardedVideo, gui.shop, gui.loadingLbl })
            hidden.SetActive(false);

        PlayerMoney money = main2.AddComponent<PlayerMoney>();
        money.moneyTxt = gui.lblMoney.GetComponent<Text>();

        // The garage controller gets the podium, camera and its five points, both interface roots,
        // the car parent and the scene names to go to.
        GarageController2 garage = main2.AddComponent<GarageController2>();
        garage.carsPrefabName = CarNames;
        garage.podium = podium;
        garage.cam = cam.transform;
        garage.camPoint = camPoint;
        garage.menuGui = menuGui;
        garage.garageGui = garageGui;
        garage.carsParent = carsParent;
        garage.realCarIndexesForGift = new[] { 1, 31, 2, 3, 4 };
        garage.nextScene = SelectLevel;
        garage.tutorialScene = Race;

        // The main menu.
        GameObject menuObj = Obj("Menu");
        GUIMenuController guiMenu = menuObj.AddComponent<GUIMenuController>();
        guiMenu.mainMenuGui = menuGui;
        guiMenu.garageGui = garageGui;
        guiMenu.optionsGui = options;
        // A slider and two app buttons; only the first gets an Image and texture loader.
        MoreGamesGui moreGames = Obj("MoreGamesPanel", menuGui.transform).AddComponent<MoreGamesGui>();
        moreGames.slider = Obj("Slider", moreGames.transform).transform;
        moreGames.buttons = Children(moreGames.gameObject, "BtnApp", 2);
        moreGames.appBundleIdentifier = new[] { "com.example.citydriver", "" };
        moreGames.buttons[0].AddComponent<Image>();
        moreGames.buttons[0].AddComponent<TextureLoader>().imageName = "MoreGames0";
        moreGames.moveSlider = true;
        moreGames.leftSliderLimit = 0;
        moreGames.rightSliderLimit = -2;
        guiMenu.moreGamesPanel = moreGames.gameObject;
        // Fills the remaining menu fields, and then panelExit and dialogRemoveAds, which it
        // created active, are hidden.
        Fill(guiMenu, menuGui.transform);
        guiMenu.panelExit.SetActive(false);
        guiMenu.dialogRemoveAds.SetActive(false);
        Localized("PlayLabel", menuGui.transform, "Play", "Играть");

        MenuController menu = menuObj.AddComponent<MenuController>();
        menu.menuGui = menuGui;
        menu.garageGui = garageGui;
        menu.podium = podium.gameObject;
        menu.dailyBonus = 1000;
        menu.bundleIdentifier = GPGSIds.BUNDLE_ID;
        menu.VkLink = "https://vk.com/YOUR_VK_PAGE";
        menu.FbLink = "";
        menu.music = new[] { music };
        menu.sound = new[] { sound };
        // Both sliders live under Options, which starts hidden.
        menu.musicSlider = Add<Slider>("MusicSlider", options.transform);
        menu.soundSlider = Add<Slider>("SoundSlider", options.transform);
        Localized("LanguageLabel", options.transform, "Language: English", "Язык: русский");
        ControlPanel control = Add<ControlPanel>("ControlPanel", options.transform);
        control.frames = new[] { Add<Image>("TiltFrame", control.transform), Add<Image>("ButtonsFrame", control.transform) };
    }

    /// <summary>A stat bar 200 wide with its max marker and current and next fills.</summary>
    static GameObject Bar(string name, Transform parent)
    {
        // The RectTransform is given at construction, so the cast to RectTransform holds.
        GameObject go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent, false);
        ((RectTransform)go.transform).sizeDelta = new Vector2(200, 20);
        go.AddComponent<Image>();
        ConfigBar bar = go.AddComponent<ConfigBar>();
        // A local function capturing go: each part is a RectTransform child with an Image.
        Image Part(string n)
        {
            GameObject p = new GameObject(n, typeof(RectTransform));
            p.transform.SetParent(go.transform, false);
            return p.AddComponent<Image>();
        }
        bar.maxValueImg = Part("MaxValue");
        bar.curValueImg = Part("CurValue");
        bar.nxtValueImg = Part("NxtValue");
        return go;
    }

    // ---- level select ----

    static void LevelSelect()
    {
        Audio("SoundPlayer");
        Audio("MusicPlayer");
        GameObject main = Obj("MAIN");
        main.tag = "MAIN";
        ScoresXml scores = main.AddComponent<ScoresXml>();
        SelectGuiLevelCtrl gui = main.AddComponent<SelectGuiLevelCtrl>();
        GameObject canvas = Obj("Canvas");
        gui.selectModeGui = Obj("selectModeGui", canvas.transform);
        // Six modes. Score labels are named from 1, ScoreMode1 to ScoreMode6, and each lock field
        // is found by name, for example lockRainMode for Rain.
        string[] modes = { "FreeRide", "Rain", "Night", "Arcade", "Tank", "Retro" };
        gui.scoreMode = new Text[modes.Length];
        for (int i = 0; i < modes.Length; i++)
        {
            GameObject button = Obj("BtnMode" + modes[i], gui.selectModeGui.transform);
            button.AddComponent<Button>();
            gui.scoreMode[i] = Label("ScoreMode" + (i + 1), button.transform);
            typeof(SelectGuiLevelCtrl).GetField("lock" + modes[i] + "Mode").SetValue(gui, Obj("Lock" + modes[i], button.transform));
        }
        gui.selectLevelGui = Obj("selectLevelGui", canvas.transform, false);
        // Two level score labels in the race's gameLevels order, City then Sport.
        gui.scoreLevel = new[] { Label("ScoreLevelCity", gui.selectLevelGui.transform), Label("ScoreLevelSport", gui.selectLevelGui.transform) };
        gui.selectDirectionGui = Obj("selectDirectionGui", canvas.transform, false);
        // Four lane score labels, ScoreDirection0 to ScoreDirection3, one per race lane.
        gui.scoreLane = Enumerable.Range(0, 4).Select(i => Label("ScoreDirection" + i, gui.selectDirectionGui.transform)).ToArray();
        gui.loadingGui = Obj("loadingGui", canvas.transform, false);
        Label("LoadingLbl", gui.loadingGui.transform, "Loading...");
        Hints hints = Add<Hints>("Hints", gui.loadingGui.transform);
        Label("Hint0", hints.transform, "Drive in the opposing lane for extra points");
        Label("Hint1", hints.transform, "Overtake close to chain a combo");
        Label("Hint2", hints.transform, "Upgrade your car in the garage");
        // loadingGui2 is created by this Fill, so it can only be hidden afterwards.
        Fill(gui, canvas.transform);
        gui.loadingGui2.SetActive(false);
        SelectLevelCtrl ctrl = main.AddComponent<SelectLevelCtrl>();
        // The level controller gets the ScoresXml already on MAIN, the one the interface
        // controller sits beside.
        ctrl.scoresXml = scores;
    }
}

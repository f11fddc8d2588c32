/*
 * Drives the garage scene through the host's command lines, checking car browsing and buying, part
 * tuning, paint, stat upgrades, the podium and camera, rewards and the start of a race. Each test
 * builds a new Game, which stops at the garage's main menu, so most tests press Play first.
 * Restart starts again on the same saves, so it is how each test checks what was saved. Several
 * tests also read PlayerPrefs or the tuning save directly and compare them with what the screen
 * shows.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GarageTests
{
    /// <summary>
    /// Reads the paint of the car tagged Player from the _Color of its Body material, the value the
    /// paint test compares with the palette.
    /// </summary>
    static Color BodyColor(Game game) => game.Car.transform.Find("Body").GetComponent<Renderer>().material.GetColor("_Color");
    /// <summary>
    /// A stat bar's length is the x of the sizeDelta on its CurValue child; in the upgrade test a
    /// value of 70 gives 140.
    /// </summary>
    static float Bar(Game game, string bar) => ((RectTransform)game.Find(bar + "/CurValue").transform).sizeDelta.x;

    [Fact]
    public void BrowseBothWaysWithWrap()
    {
        using Game game = new Game();
        // The browse starts on Starter, so the first Prev wraps to the locked Truck, whose price
        // label groups thousands with a space; the second Prev gives Classic, and two Next presses
        // from there come back to Starter.
        game.Run("Menu OnBtnPlay", "MAIN2 OnBtnPrev");
        Assert.Equal("Truck", game.Text("tierLbl"));
        Assert.Equal("40 000", game.Text("lockIcon/Price"));
        // Truck shows the bonus-life label beside its buy panel, while Classic, checked below,
        // does not.
        Assert.True(game.Shown("oneBonusLifeLbl") && game.Shown("buyCarPanel"));
        game.Run("MAIN2 OnBtnPrev");
        Assert.Equal("Classic", game.Text("tierLbl"));
        Assert.Equal("25 000", game.Text("lockIcon/Price"));
        Assert.False(game.Shown("oneBonusLifeLbl"));
        game.Run("MAIN2 OnBtnNext", "MAIN2 OnBtnNext");
        Assert.Equal("Starter", game.Text("tierLbl"));
        // Starter is open, so it has no lock icon and shows the car mode panels, including the
        // tuning panel's 3Unit object, read through the controller's field.
        Assert.False(game.Shown("lockIcon"));
        Assert.True(game.Shown("carModePanel") && game.Shown("carModePanel3Unit"));
        Assert.True(game.Find("MAIN2").GetComponent<GarageGUIController>().tuningModePanel3Unit.activeSelf);
    }

    [Fact]
    public void BuyACarWithTheDialogOrTheNoMoneyDialog()
    {
        using Game game = new Game();
        // With no money, buying Classic opens the no-money dialog instead of the buy dialog.
        game.Run("Menu OnBtnPlay", "MAIN2 OnBtnNext", "MAIN2 OnBtnBuyCar");
        Assert.True(game.Shown("dialogNoMoney"));
        Assert.False(game.Shown("dialogBuyCar"));
        // 30000 covers the 25 000 price. The no-money dialog is closed with the SetActive command
        // before the second try, and accepting leaves 30000 - 25000 = 5000.
        game.AddMoney(30000);
        game.Run("dialogNoMoney SetActive false", "MAIN2 OnBtnBuyCar");
        Assert.True(game.Shown("dialogBuyCar"));
        game.Run("MAIN2 OnBtnPlayerAcceptBuyCar");
        Assert.Equal(5000, game.Money);
        // Buying both opens car 1 and selects it.
        Assert.Equal(1, PlayerPrefs.GetInt("Car1Open"));
        Assert.Equal(1, PlayerPrefs.GetInt("SelectedCarIndex"));
        Assert.False(game.Shown("lockIcon"));

        // The garage comes back on Classic after the restart because SelectedCarIndex was saved.
        game.Restart();
        game.Run("Menu OnBtnPlay");
        Assert.Equal("Classic", game.Text("tierLbl"));
        Assert.True(game.Shown("carModePanel"));
    }

    [Fact]
    public void SelectAnOpenCar()
    {
        using Game game = new Game();
        // GiftCar opens car 1 without money, so Next shows the select panel rather than the buy
        // panel.
        game.Run("MAIN2 GiftCar", "Menu OnBtnPlay", "MAIN2 OnBtnNext");
        Assert.True(game.Shown("selectCarPanel"));
        game.Run("MAIN2 OnBtnSelectCar");
        Assert.True(game.Shown("carModePanel"));
        Assert.Equal(1, PlayerPrefs.GetInt("SelectedCarIndex"));
        Assert.Equal(1, PlayerPrefs.GetInt("SelectedRealCarIndex"));
    }

    [Fact]
    public void SelectAFreePartSavedAndShownAfterARestart()
    {
        using Game game = new Game();
        // Tune group 1 holds the bonnets. Next moves from the installed Bonnet0 to Bonnet1, which
        // is free, so the select button shows rather than the buy button.
        game.Run("Menu OnBtnPlay", "MAIN2 OnBtnTuningMode", "TuningController OnBtnTune 1", "MAIN2 OnBtnSelectTune", "MAIN2 OnBtnNext");
        Assert.True(game.Shown("btnSelectTune"));
        Assert.True(game.Shown("Bonnet1/Mesh"));
        Assert.False(game.Shown("Bonnet0/Mesh"));
        game.Run("TuningController OnBtnSelectTune", "MAIN2 OnBtnBack", "MAIN2 OnBtnBack");
        // The saved tuning string holds one digit per tune group, in the order of the OnBtnTune
        // numbers, giving the chosen variant. Group 1 set to 1 on car 0 gives 01000000.
        Assert.Equal("01000000", game.Saved.LoadTuning(0));

        game.Restart();
        game.Run("Menu OnBtnPlay");
        // The saved bonnet is on the car as soon as the garage opens again.
        Assert.True(game.Shown("Bonnet1/Mesh"));
        Assert.False(game.Shown("Bonnet0/Mesh"));
    }

    [Fact]
    public void PreviewBothWaysAndBackPutsTheInstalledPartBack()
    {
        using Game game = new Game();
        // Prev from the installed front bumper 0 wraps to bumper 2, which is locked and shows the
        // buy button.
        game.Run("Menu OnBtnPlay", "MAIN2 OnBtnTuningMode", "TuningController OnBtnTune 0", "MAIN2 OnBtnSelectTune", "MAIN2 OnBtnPrev");
        Assert.True(game.Shown("BumperFront2/Mesh"));
        Assert.True(game.Shown("btnBuyTune"));
        game.Run("MAIN2 OnBtnNext");
        Assert.True(game.Shown("BumperFront0/Mesh"));
        // On the installed bumper the select label shows instead of either button.
        Assert.True(game.Shown("lblSelectTune"));
        // Back while previewing bumper 1 puts bumper 0 back on and returns to the tuning panel.
        game.Run("MAIN2 OnBtnNext", "MAIN2 OnBtnBack");
        Assert.True(game.Shown("BumperFront0/Mesh"));
        Assert.False(game.Shown("BumperFront1/Mesh"));
        Assert.True(game.Shown("tuningModePanel"));
    }

    [Fact]
    public void BuyTheFirstLockedPartOfThree()
    {
        using Game game = new Game();
        // Bumper 1 is the first locked one after the installed bumper 0; with no money, the buy
        // press opens the no-money dialog.
        game.Run("Menu OnBtnPlay", "MAIN2 OnBtnTuningMode", "TuningController OnBtnTune 0", "MAIN2 OnBtnSelectTune", "MAIN2 OnBtnNext", "TuningController OnBtnBuyTune");
        Assert.True(game.Shown("dialogNoMoney"));
        game.AddMoney(5000);
        game.Run("TuningController OnBtnBuyTune");
        Assert.True(game.Shown("dialogBuyTune"));
        game.Run("TuningController OnBtnPlayerAcceptBuyTune");
        // 5000 - 4000 shows that bumper 1 cost 1000; only it is unlocked, and bumper 2 stays
        // locked.
        Assert.Equal(4000, game.Money);
        Assert.False(game.Find("BumperFront1").GetComponent<CommonPart>().tuneLocked);
        Assert.True(game.Find("BumperFront2").GetComponent<CommonPart>().tuneLocked);
        game.Run("MAIN2 OnBtnBack");
        Assert.True(game.Shown("BumperFront1/Mesh"));
        // Buying also installs the part: after Back, bumper 1 stays on and the first digit of the
        // tuning string is 1.
        Assert.Equal("10000000", game.Saved.LoadTuning(0));
    }

    [Fact]
    public void ABoughtPartIsStillOwnedAfterARestart()
    {
        using Game game = new Game();
        game.AddMoney(5000);
        game.Run("Menu OnBtnPlay", "MAIN2 OnBtnTuningMode", "TuningController OnBtnTune 0", "MAIN2 OnBtnSelectTune", "MAIN2 OnBtnNext",
            "TuningController OnBtnBuyTune", "TuningController OnBtnPlayerAcceptBuyTune", "MAIN2 OnBtnBack");

        game.Restart();
        // After the restart the installed part is bumper 1, so Next goes to 2 and Prev back to 1.
        // Bumper 1 shows the installed label and no buy button because the purchase was saved.
        game.Run("Menu OnBtnPlay", "MAIN2 OnBtnTuningMode", "TuningController OnBtnTune 0", "MAIN2 OnBtnSelectTune", "MAIN2 OnBtnNext", "MAIN2 OnBtnPrev");
        Assert.True(game.Shown("BumperFront1/Mesh"));
        Assert.True(game.Shown("lblSelectTune"));
        Assert.False(game.Shown("btnBuyTune"));
    }

    [Fact]
    public void LowriderHeightsSavedAndRestored()
    {
        using Game game = new Game();
        // Group 7 sets the body height. Two Next presses pick variant 2, which puts the Body at a
        // local y of 0.5 and needs no purchase.
        game.Run("Menu OnBtnPlay", "MAIN2 OnBtnTuningMode", "TuningController OnBtnTune 7", "MAIN2 OnBtnSelectTune", "MAIN2 OnBtnNext", "MAIN2 OnBtnNext");
        Assert.Equal(0.5f, game.Car.transform.Find("Body").localPosition.y, 3);
        Assert.True(game.Shown("btnSelectTune"));
        game.Run("TuningController OnBtnSelectTune", "MAIN2 OnBtnBack");
        // The eighth digit records variant 2.
        Assert.Equal("00000002", game.Saved.LoadTuning(0));

        game.Restart();
        // The saved height is applied while the garage loads, before any button is pressed.
        Assert.Equal(0.5f, game.Car.transform.Find("Body").localPosition.y, 3);
    }

    [Fact]
    public void StoreWheelsGoOnTheCarsWheelPoints()
    {
        using Game game = new Game();
        // Group 2 is the wheels. The first store variant hides the stock wheel and puts
        // StoreWheel3 within 0.05 of the car's WheelPoint3; it is locked, so the buy button shows.
        game.Run("Menu OnBtnPlay", "MAIN2 OnBtnTuningMode", "TuningController OnBtnTune 2", "MAIN2 OnBtnSelectTune", "MAIN2 OnBtnNext");
        GameObject wheel = game.Find("StoreWheel3");
        Assert.NotNull(wheel);
        Assert.True(Vector3.Distance(game.Car.transform.Find("WheelPoint3").position, wheel.transform.position) < 0.05f);
        Assert.False(game.Shown("StockWheel3"));
        Assert.True(game.Shown("btnBuyTune"));
    }

    [Fact]
    public void PaintTheCarAndItsPartsSavedAndRestored()
    {
        using Game game = new Game();
        game.Run("Menu OnBtnPlay", "MAIN2 OnBtnPaintMode");
        // The palette has four colors, so only BtnColor0 to BtnColor3 are shown.
        Color[] colors = game.Find("ColorSettings").GetComponent<ColorSetting>().carColors;
        Assert.Equal(4, colors.Length);
        Assert.True(game.Shown("BtnColor3"));
        Assert.False(game.Shown("BtnColor4"));
        Color button = game.Find("BtnColor2").GetComponent<Image>().color;
        // Each color button carries its palette color with an alpha of 0.8.
        Assert.Equal(new Color(colors[2].r, colors[2].g, colors[2].b, 0.8f), button);
        game.Run("TuningController OnBtnColor 2");
        // Painting colors the body and also parts such as the front bumper.
        Assert.Equal(colors[2], BodyColor(game));
        Assert.Equal(colors[2], game.Find("BumperFront0/Mesh").GetComponent<Renderer>().material.GetColor("_Color"));
        game.Run("MAIN2 OnBtnBack");
        // Back saves palette index 2 for car 0, and the restart below paints the car with it
        // again.
        Assert.Equal(2, game.Saved.LoadColor(0));

        game.Restart();
        Assert.Equal(colors[2], BodyColor(game));
    }

    [Fact]
    public void UpgradeWithThePriceDialogThenStatBarMoneyAndSave()
    {
        using Game game = new Game();
        game.AddMoney(30000);
        // Buying Classic leaves 5000, and the dialog shows 1250 as the price of its first
        // acceleration upgrade.
        game.Run("Menu OnBtnPlay", "MAIN2 OnBtnNext", "MAIN2 OnBtnBuyCar", "MAIN2 OnBtnPlayerAcceptBuyCar", "MAIN2 OnBtnConfigMode",
            "TuningController OnBtnUpgradeAcceleration");
        Assert.Equal("1250", game.Text("dialogUpgradeAcceleration/Price"));
        game.Run("TuningController OnBtnAcceptUpgradeAcceleration");
        // Accepting sets curSpeed to 70 and draws the bar at 140, twice the value. It leaves 5000
        // - 1250 = 3750 and saves the value and the level string for car 1, whose first digit
        // rises to 2.
        Assert.Equal(70, game.Find("Upgrades").GetComponent<Upgrades>().curSpeed);
        Assert.Equal(140f, Bar(game, "AccelerationBar"), 3);
        Assert.Equal(3750, game.Money);
        Assert.Equal(70, game.Saved.LoadAcceleration(1));
        Assert.Equal("21111111", game.Saved.LoadUpgrades(1));
        // The second upgrade leaves 1250, so it cost 2500; the third asks for more than the 1250
        // left and opens the no-money dialog.
        game.Run("TuningController OnBtnUpgradeAcceleration", "TuningController OnBtnAcceptUpgradeAcceleration", "TuningController OnBtnUpgradeAcceleration");
        Assert.Equal(1250, game.Money);
        Assert.True(game.Shown("dialogNoMoney"));
    }

    [Fact]
    public void BarsShowTheCarsValuesWhenConfigModeFirstOpens()
    {
        using Game game = new Game();
        // With no upgrades, the starting car's bars are 100, 60 and 60 long as soon as config mode
        // opens.
        game.Run("Menu OnBtnPlay", "MAIN2 OnBtnConfigMode");
        Assert.Equal(100f, Bar(game, "AccelerationBar"), 3);
        Assert.Equal(60f, Bar(game, "HandlingBar"), 3);
        Assert.Equal(60f, Bar(game, "BrakingBar"), 3);
    }

    [Fact]
    public void UpgradedToTheMaximumStaysThereAfterARestart()
    {
        using Game game = new Game();
        // No money is added, yet four accepted upgrades raise car 0's acceleration to 85. A fifth
        // press then shows the max dialog and the max marker.
        game.Run("Menu OnBtnPlay", "MAIN2 OnBtnConfigMode");
        for (int i = 0; i < 4; i++) game.Run("TuningController OnBtnUpgradeAcceleration", "TuningController OnBtnAcceptUpgradeAcceleration");
        Assert.Equal(85, game.Find("Upgrades").GetComponent<Upgrades>().curSpeed);
        game.Run("TuningController OnBtnUpgradeAcceleration");
        Assert.True(game.Shown("dialogUpgradedToMax"));
        Assert.True(game.Shown("maxAcceleration"));

        game.Restart();
        // The restart reloads 85.
        Assert.Equal(85, game.Find("Upgrades").GetComponent<Upgrades>().curSpeed);
    }

    [Fact]
    public void ManualRotateTurnsThePodiumAndCameraViewsMoveTheCamera()
    {
        using Game game = new Game();
        // The podium turns on its own at first. Once manual rotate is pressed and 2.5 s pass, it
        // has stopped, so one more second leaves its angle unchanged.
        game.Run("Menu OnBtnPlay", "wait 3", "MAIN2 OnBtnManualRotate", "wait 2.5");
        Transform podium = game.Find("Podium").transform;
        float before = podium.eulerAngles.y;
        game.Run("wait 1");
        Assert.Equal(before, podium.eulerAngles.y);
        // A press and a drag at the same mouse position turn nothing. Moving the mouse 100 along
        // each axis and dragging turns the podium by more than 10 degrees.
        game.Run("mouse 500 240", "Podium OnMouseDown", "Podium OnMouseDrag");
        Assert.Equal(0f, Mathf.DeltaAngle(before, podium.eulerAngles.y), 1);
        game.Run("mouse 400 340", "Podium OnMouseDrag");
        Assert.True(Mathf.Abs(Mathf.DeltaAngle(before, podium.eulerAngles.y)) > 10f);
        // Leaving manual rotate and choosing view 3 brings the camera onto CamPoint3 within 5 s,
        // and the podium ends at 30 degrees.
        game.Run("MAIN2 OnBtnManualRotate", "MAIN2 CamView 3", "wait 5");
        Assert.True(Vector3.Distance(game.Find("CamPoint3").transform.position, game.Find("Main Camera").transform.position) < 0.01f);
        Assert.Equal(30f, podium.eulerAngles.y, 0);
    }

    [Fact]
    public void FreeMoneyAfterTheRewardedVideo()
    {
        using Game game = new Game();
        // The free money button pays 500 at once, shows it in the label and counts one watched
        // rewarded video.
        game.Run("Menu OnBtnPlay", "MAIN2 OnBtnFreeMoney");
        Assert.Equal(500, game.Money);
        Assert.Equal("500", game.Text("lblMoney"));
        Assert.Equal(1, AdsManager.Instance.rewardedVideosWatched);
    }

    [Fact]
    public void GiftCarsOpenInTurnAndFiveReportTheAchievement()
    {
        using Game game = new Game();
        // Logging in first lets the fifth gift report its achievement. The first gift opens car 1
        // and leaves the Car31Open key unset.
        game.Run("Menu LogInToSocial", "MAIN2 GiftCar");
        Assert.Equal(1, PlayerPrefs.GetInt("Car1Open"));
        Assert.False(PlayerPrefs.HasKey("Car31Open"));
        // Gifts two to four log no achievement id. The fifth logs it, and a sixth GiftCar returns
        // false.
        for (int i = 0; i < 3; i++) game.Run("MAIN2 GiftCar");
        Assert.DoesNotContain(Utilities.achievement_5_cars, game.Log);
        game.Run("MAIN2 GiftCar");
        Assert.Contains(Utilities.achievement_5_cars, game.Log);
        Assert.False(game.Find("MAIN2").GetComponent<GarageController2>().GiftCar());
    }

    [Fact]
    public void StartARaceTheTutorialFirstThenTheLevelSelect()
    {
        using Game game = new Game();
        // With Learned unset, the forward button loads universal4 in tutorial mode. The
        // half-second wait gives the scene time to load.
        game.Run("Menu OnBtnPlay", "MAIN2 OnBtnFrwd", "wait 0.5");
        Assert.Equal("universal4", Engine.SceneName);
        Assert.True(game.Shown("TutorialMode"));
        // Learned is saved before the restart, so the same press then leads to selectLevel.
        PlayerPrefs.SetInt("Learned", 1);
        game.Restart();
        game.Run("Menu OnBtnPlay", "MAIN2 OnBtnFrwd", "wait 0.5");
        Assert.Equal("selectLevel", Engine.SceneName);
    }

    [Fact]
    public void MoneyKeptWithItsCheckAndAnEditedValueResets()
    {
        using Game game = new Game();
        // The daily bonus saves 1000, and it survives a restart.
        game.Run("Menu TakeDailyBonus");
        game.Restart();
        Assert.Equal(1000, game.Find("MAIN2").GetComponent<PlayerMoney>().playerMoney);
        // Writing PlayerMoney directly, without its check, makes the next start reset the money to
        // 0, both in the component and in the saves.
        PlayerPrefs.SetInt("PlayerMoney", 99999);
        game.Restart();
        Assert.Equal(0, game.Find("MAIN2").GetComponent<PlayerMoney>().playerMoney);
        Assert.Equal(0, game.Money);
    }
}

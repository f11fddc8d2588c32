/*
 * Drives the garage scene's main menu: Play, Options with language and volumes, the daily bonus,
 * exit, outside links, social login and the more-games slider. Restart starts again on the same
 * saves, which is how the tests check that settings were kept.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    [Fact]
    public void PlayOpensTheGarage()
    {
        using Game game = new Game();
        // Play hides the menu and shows the garage on the Starter car.
        game.Run("Menu OnBtnPlay", "wait 0.1");
        Assert.False(game.Shown("MenuGui"));
        Assert.Equal("Starter", game.Text("tierLbl"));
        Assert.True(game.Shown("carModePanel"));
    }

    [Fact]
    public void OptionsOpenAndClose()
    {
        using Game game = new Game();
        // The Options button toggles: a second press closes Options and brings the menu back.
        game.Run("Menu OnBtnOptions");
        Assert.True(game.Shown("Options"));
        Assert.False(game.Shown("MenuGui"));
        game.Run("Menu OnBtnOptions");
        Assert.False(game.Shown("Options"));
        Assert.True(game.Shown("MenuGui"));
    }

    [Fact]
    public void LanguageAndVolumesAreSavedOnBackAndRestoredAtTheNextStart()
    {
        using Game game = new Game();
        game.Run("Menu OnBtnOptions", "wait 0.1");
        Assert.True(game.Shown("LanguageLabel/en"));
        // The language button switches the labels from en to ru, and the two sliders are set to
        // 0.3 and 0.2.
        game.Run("Menu OnBtnLang", "wait 0.1", "Menu SliderVolumeMusic 0.3", "Menu SliderVolumeSound 0.2");
        Assert.Equal("Язык: русский", game.Text("LanguageLabel/ru"));
        Assert.False(game.Shown("LanguageLabel/en"));
        // Back from Options saves these settings. After the restart the ru labels and both volumes
        // come back, and the music slider reads 0.3 again.
        game.Run("Menu OnBtnBack", "wait 0.1");
        Assert.True(game.Shown("PlayLabel/ru"));

        game.Restart();
        Assert.True(game.Shown("PlayLabel/ru"));
        Assert.Equal(0.3f, game.Find("MusicPlayer").GetComponent<AudioSource>().volume);
        Assert.Equal(0.2f, game.Find("SoundPlayer").GetComponent<AudioSource>().volume);
        game.Run("Menu OnBtnOptions");
        Assert.Equal(0.3f, game.Find("MusicSlider").GetComponent<Slider>().value);
    }

    [Fact]
    public void LanguageNotSavedWithoutBack()
    {
        using Game game = new Game();
        // Switching the language without pressing Back leaves English saved.
        game.Run("Menu OnBtnOptions", "Menu OnBtnLang", "wait 0.1");
        game.Restart();
        Assert.True(game.Shown("PlayLabel/en"));
    }

    [Fact]
    public void DailyBonusAddsMoney()
    {
        using Game game = new Game();
        // Each daily bonus adds 1000, so two give 2000, which the garage shows as 2 000.
        game.Run("Menu TakeDailyBonus", "Menu TakeDailyBonus");
        Assert.Equal(2000, game.Money);
        game.Run("Menu OnBtnPlay");
        Assert.Equal("2 000", game.Text("lblMoney"));
    }

    [Fact]
    public void ExitShowsItsPanelAndOkQuits()
    {
        using Game game = new Game();
        // Exit first shows panelExit; Ok then asks the engine to quit.
        game.Run("Menu OnBtnExit");
        Assert.True(game.Shown("panelExit"));
        game.Run("Menu OnBtnExitOk");
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void LinksOpenTheirPagesAndAnEmptyLinkOnlyLogs()
    {
        using Game game = new Game();
        // Links that are set are written to the log as OpenURL lines, the rate link built from
        // GPGSIds.BUNDLE_ID. The FB link and the second app have none and only log that they are
        // not defined.
        game.Run("Menu OnBtnRate", "Menu OnBtnVK", "Menu OnBtnFB", "Menu OnBtnMoreGames", "MoreGamesPanel OnBtnApp 0", "MoreGamesPanel OnBtnApp 1");
        Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=" + GPGSIds.BUNDLE_ID, game.Log);
        Assert.Contains("OpenURL: https://vk.com/YOUR_VK_PAGE", game.Log);
        Assert.Contains("FB Link not defined", game.Log);
        Assert.Contains("OpenURL: https://play.google.com/store/apps/developer?id=YOUR_DEVELOPER_ID", game.Log);
        Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=com.example.citydriver", game.Log);
        Assert.Contains("Google Play Game Link not defined", game.Log);
    }

    [Fact]
    public void LogInThenLeaderboardAndAchievements()
    {
        using Game game = new Game();
        game.Run("Menu TakeDailyBonus");
        // The local user is not authenticated until LogInToSocial, and the leaderboard and
        // achievement views are then only logged.
        Assert.False(Social.localUser.authenticated);
        game.Run("Menu LogInToSocial");
        Assert.True(Social.localUser.authenticated);
        game.Run("Menu ShowLeaderboard", "Menu ShowAchievements");
        Assert.Contains("Social: leaderboards", game.Log);
        Assert.Contains("Social: achievements", game.Log);
    }

    [Fact]
    public void TheMoreGamesSliderScrollsBothWaysItsIconLoadsWhenShownAndTheGarageFanTurns()
    {
        using Game game = new Game();
        // The first app icon already has its sprite while the menu is shown.
        Image icon = game.Find("BtnApp0").GetComponent<Image>();
        Assert.Equal("Sprites/MoreGames0", icon.sprite.name);
        Transform slider = game.Find("MoreGamesPanel/Slider").transform, fan = game.Find("CeilingFan").transform;
        float fanAngle = fan.eulerAngles.y, least = 0, most = -2;
        for (int i = 0; i < 50; i++)
        {
            game.Run("wait 0.1");
            least = Mathf.Min(least, slider.localPosition.x);
            most = Mathf.Max(most, slider.localPosition.x);
        }
        // Across 50 waits of 0.1 s, the slider's x reaches both -2 and 0, so it scrolls both ways.
        Assert.InRange(least, -2.1f, -1.9f);
        Assert.InRange(most, -0.1f, 0.1f);
        // The fan turns 90 degrees a second, 450 in 5 s, which DeltaAngle gives as 450 - 360 = 90.
        Assert.Equal(90f * 5f - 360f, Mathf.DeltaAngle(fanAngle, fan.eulerAngles.y), 0.5);
        game.Run("Menu OnBtnPlay");
        // Leaving the menu for the garage clears the icon's sprite.
        Assert.Null(icon.sprite);
    }
}

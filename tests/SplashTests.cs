/*
 * Checks the startup path: a new Game already sits in the garage with the version code saved and
 * the persistent objects present, and reloading the first scene shows the splash fading into the
 * garage again.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class SplashTests
{
    [Fact]
    public void LogoFadesIntoTheGarageAndTheVersionCodeIsSaved()
    {
        using Game game = new Game();
        Assert.Equal("garage2", Engine.SceneName);
        Assert.Equal(2, PlayerPrefs.GetInt("VersionCode"));
        Assert.True(game.Shown("Localizator") && game.Shown("Social2") && game.Shown("AdsManager"));

        SceneManager.LoadScene(Scenes.First);
        game.Run("wait 5.5");
        Assert.Equal("splash", Engine.SceneName);
        // At 5.5 s the splash is still up and partly faded, alpha 0.1 to 0.7; by 9 s the garage is
        // loaded.
        Assert.InRange(game.Find("ScreenFader").GetComponent<Image>().color.a, 0.1f, 0.7f);
        game.Run("wait 3.5");
        Assert.Equal("garage2", Engine.SceneName);
    }
}

using UnityEngine;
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
    }
}

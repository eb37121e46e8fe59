using System.Linq;
using InControl;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    [Fact]
    public void SplashGoesOnToTheMainMenu()
    {
        Play.Start();
        Assert.NotNull(GameObject.Find("BtnGreenlight"));
        Assert.NotNull(GameObject.Find("InControl"));
    }

    [Fact]
    public void MobileSplashStaysThreeSecondsAndDropsInControl()
    {
        Play.Start(mobile: true);
        Play.Do("wait 2.9");
        Assert.NotNull(GameObject.Find("SceneEarlyAccess"));
        Play.Do("wait 0.2");
        Assert.NotNull(GameObject.Find("BtnGreenlight"));
        Assert.Null(GameObject.Find("InControl"));
    }
}

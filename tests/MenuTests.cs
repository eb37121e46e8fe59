using System;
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
        // 2.9 s then 0.2 s brackets the three-second mobile splash; on mobile the InControl object
        // must be gone.
        Play.Do("wait 2.9");
        Assert.NotNull(GameObject.Find("SceneEarlyAccess"));
        Play.Do("wait 0.2");
        Assert.NotNull(GameObject.Find("BtnGreenlight"));
        Assert.Null(GameObject.Find("InControl"));
    }
}

public class JoinAndChooseTests
{
    [Fact]
    public void KeyboardAndGamepadsJoinOnceEachUpToMaxPlayersAndTheChoiceLoadsOnce()
    {
        Play.Start();
        // Keyboard and a gamepad join in the same frame; pressing Return again must not add the
        // keyboard twice.
        Play.Do("load SceneJoinGame", "press Return Action3");
        GameManager game = GameManager.Instance;
        Assert.Contains(game.keyboardListener, game.playerActions);
        Assert.Contains(game.playerActions, actions => actions.Device == InputManager.ActiveDevice);
        Play.Do("press Return");
        Assert.Equal(2, game.playerActions.Count);
        game.maxPlayers = 3;
        // With room for one more, only the first of the two new pads may join; each presses and
        // releases over two frames.
        foreach (InputDevice pad in new[] { new InputDevice(), new InputDevice() })
        {
            pad.Hold(InputControlType.Action3, true);
            Engine.Step(Program.Frame);
            pad.Hold(InputControlType.Action3, false);
            Engine.Step(Program.Frame);
        }
        Assert.Equal(3, game.playerActions.Count);
        Play.Do("wait 0.1");
        Assert.NotNull(Play.Find<SceneChooseCharacters>());
        // Counting the printed lines proves the choice scene is loaded once.
        Assert.Equal(1, Play.Output.ToString().Split("scene: SceneChooseCharacters").Length - 1);
    }

    [Fact]
    public void EscapeLeavesTheJoinScreen()
    {
        Play.Start();
        Play.Do("load SceneJoinGame", "press Escape");
        Assert.NotNull(GameObject.Find("BtnGreenlight"));
    }

    [Fact]
    public void ArrowsWrapTheHighlightAndReturnPicksTheCharacter()
    {
        Play.Start();
        Play.Do("load SceneJoinGame", "press Return", "wait 0.2");
        Button[] buttons = Play.Find<SceneChooseCharacters>().buttonsNavigation;
        // Down, Right and S move forward and Up and Left move back, wrapping at both ends: 1, 2,
        // 0, 2, 1.
        foreach (var step in new[] { ("DownArrow", 1), ("RightArrow", 2), ("S", 0), ("UpArrow", 2), ("LeftArrow", 1) })
        {
            Play.Do("press " + step.Item1);
            Assert.Equal(new[] { step.Item2 }, Enumerable.Range(0, 3).Where(i => buttons[i].highlighted));
        }
        Assert.True(Play.Printed("sound: btnHover"));
        Play.Do("press Return", "wait 0.1");
        Assert.True(Play.Printed("sound: btnClick"));
        Assert.Equal(1, GameManager.Instance.characterType);
        Assert.NotNull(Play.Find<PlayerController>("PlayerScientist(Clone)"));
    }

    [Fact]
    public void EscapeAndTheBackButtonReturnToTheMainMenu()
    {
        Play.Start();
        Play.Do("load SceneJoinGame", "press Return", "wait 0.2", "press Escape");
        Assert.NotNull(GameObject.Find("BtnGreenlight"));
        Play.Do("load SceneChooseCharacters", "press UpArrow", "press Return");
        Assert.NotNull(GameObject.Find("BtnGreenlight"));
    }

    [Fact]
    public void GreenlightOpensTheProjectPage()
    {
        Play.Start();
        Play.Do("click BtnGreenlight");
        Assert.True(Play.Printed("open URL: https://"));
        Assert.True(Play.Printed("sound: btnClick"));
    }
}

// Drives the game as a player would: the example's scenes and commands, then frames.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
    public static StringWriter Output;

    /// <summary>A fresh game at SceneEarlyAccess, after its first frame.</summary>
    public static void Start(bool mobile = false, bool survival = false)
    {
        Engine.Reset();
        UnityEngine.Random.InitState(7);
        Output = new StringWriter();
        Console.SetOut(Output);
        Scenes.Register(mobile, survival);
        Engine.LoadScene("SceneEarlyAccess");
        Program.Wait(Program.Frame);
    }

    public static void Do(params string[] lines)
    {
        foreach (string line in lines) Program.Run(line);
    }

    /// <summary>The keyboard player, or a gamepad's, joins and picks the first character; a mobile
    /// player taps it.</summary>
    public static PlayerController Level(bool mobile = false, bool survival = false, bool gamepad = false)
    {
        Start(mobile, survival);
        Input.mousePosition = new Vector3(640, 360, 0);
        if (mobile) Do("wait 3.1", "load SceneChooseCharacters", "click BtnPlayerSoldier", "wait 0.1");
        else if (gamepad) Do("load SceneJoinGame", "press Action3", "wait 0.2", "press Action3", "wait 0.1");
        else Do("load SceneJoinGame", "press Return", "wait 0.2", "press Return", "wait 0.1");
        return Find<PlayerController>();
    }

    /// <summary>Holds the keys for that long, the mouse kept on a world point.</summary>
    public static void HoldAiming(Func<Vector3> target, float seconds, params string[] keys)
    {
        Program.Hold(keys, true);
        for (int i = 0; i < seconds / Program.Frame; i++)
        {
            Input.mousePosition = Camera.main.WorldToScreenPoint(target());
            Engine.Step(Program.Frame);
        }
        Program.Hold(keys, false);
    }

    /// <summary>A player bullet where the target is, for hits that need no aim.</summary>
    public static Bullet Shoot(Component target, string bullet = "BulletRevolverLevel01")
    {
        GameObject go = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(bullet), target.transform.position, Quaternion.identity);
        return go.GetComponent<Bullet>();
    }

    public static GameObject[] Children(Component parent)
    {
        return Engine.Objects.Where(o => o.transform.parent == parent.transform).ToArray();
    }

    public static T Find<T>(string name = null) where T : class { return All<T>(name).FirstOrDefault(); }

    public static T[] All<T>(string name = null) where T : class
    {
        return Engine.Objects.Where(o => o.activeInHierarchy && (name == null || o.name == name))
            .Select(o => o.GetComponent<T>()).Where(c => c != null).ToArray();
    }

    public static string Text(string name) { return Find<UnityEngine.UI.Text>(name).text; }

    public static bool Printed(string text) { return Output.ToString().Contains(text); }
}

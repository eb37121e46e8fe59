// The engine's part of the game, played by a console program: it registers the scenes and
// prefabs, starts at SceneEarlyAccess and runs frames of 1/60 s as typed commands ask.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using InControl;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Each engine step covers the fixed time in Frame, and Wait turns seconds into a whole number of
/// such steps.
/// </summary>
public static class Program
{
    public const float Frame = 1f / 60;

    public static void Main(string[] args)
    {
        // Scenes and prefabs are registered before the first LoadScene, which asks for
        // SceneEarlyAccess by name.
        Scenes.Register(args.Contains("--mobile"), args.Contains("--survival"));
        Engine.LoadScene("SceneEarlyAccess");
        // One frame runs before the first command is read, so the first scene's scripts have
        // started.
        Engine.Step(Frame);
        string line;
        // The loop ends once a command or script sets Engine.quit, or when input ends and ReadLine
        // returns null.
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            // A failing command only prints its message, and the next line is read; when the
            // exception wraps another, the inner one's message is printed.
            try { Run(line); }
            catch (Exception e) { Console.WriteLine("error: " + (e.InnerException ?? e).Message); }
        }
    }

    /// <summary>Carries out one command line.</summary>
    public static void Run(string line)
    {
        // Runs of spaces give no empty words, and a blank line does nothing.
        string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        string[] a = words.Skip(1).ToArray();
        switch (words[0])
        {
            // The trailing frame with everything released lets the next press start from released
            // controls, so two presses in a row count as two.
            case "press": Hold(a, true); Wait(Frame); Hold(a, false); Wait(Frame); break;
            // The last word is the time in seconds and the rest are names: "hold A Action1 0.5"
            // holds the A key and the Action1 gamepad control for 30 frames, then releases both
            // without stepping a frame.
            case "hold": Hold(a.Take(a.Length - 1), true); Wait(Number(a.Last())); Hold(a.Take(a.Length - 1), false); break;
            case "mouse": Input.mousePosition = new Vector3(Number(a[0]), Number(a[1]), 0); break;
            // "stick 0 1 0 2" pushes stick 0 fully right for 2 s, then lets it go.
            case "stick":
                TouchStick stick = Touch().GetStick(int.Parse(a[0]));
                stick.Push(new Vector2(Number(a[1]), Number(a[2])), true);
                Wait(Number(a[3]));
                stick.Push(Vector2.zero, false);
                break;
            // Touch marks the zone for the next frame, which the Wait then runs, so the tap is
            // seen in exactly that frame.
            case "tap": Touch().GetZone(int.Parse(a[0])).Touch(); Wait(Frame); break;
            case "click": Click(a[0]); Wait(Frame); break;
            case "wait": Wait(Number(a[0])); break;
            case "load": Engine.LoadScene(a[0]); break;
            case "quit": Engine.quit = true; break;
            case "show": Show(a.Length > 0 ? a[0] : string.Empty); break;
            default: Console.WriteLine("commands: press, hold, mouse, stick, tap, click, wait, load, show, quit"); break;
        }
    }

    /// <summary>
    /// Invariant culture makes "0.5" parse the same under any locale.
    /// </summary>
    static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

    public static void Wait(float seconds)
    {
        // Seconds round to whole frames, with at least one: 0.5 s gives 30 steps and 0 gives 1. A
        // quit during the wait stops the stepping.
        for (int i = 0; i < Math.Max(1, Math.Round(seconds / Frame)) && !Engine.quit; i++) Engine.Step(Frame);
    }

    /// <summary>A gamepad control's name holds it on the gamepad, attaching one if none is;
    /// any other name is a key or mouse button.</summary>
    public static void Hold(IEnumerable<string> names, bool down)
    {
        foreach (string name in names)
        {
            InputControlType control;
            // A press on a new device makes it the active one through InputDevice.Hold; a release
            // with no active gamepad goes to a new device that is then dropped.
            if (Enum.TryParse(name, out control)) (InputManager.ActiveDevice ?? new InputDevice()).Hold(control, down);
            else if (down) Input.keys.Add(name);
            else Input.keys.Remove(name);
        }
    }

    static TouchController Touch()
    {
        // First throws when no object has a TouchController, and Main prints that error.
        return Engine.Objects.Select(o => o.GetComponent<TouchController>()).First(t => t != null);
    }

    /// <summary>The mouse enters the active button of that name and clicks it.</summary>
    static void Click(string name)
    {
        // When several active buttons share the name, the first in Engine.Objects is used.
        GameObject button = Engine.Objects.FirstOrDefault(o => o.activeInHierarchy && o.name == name && o.GetComponent<Button>() != null);
        if (button == null) { Console.WriteLine("no active button: " + name); return; }
        PointerEventData pointer = new PointerEventData(EventSystem.current);
        // Enter is sent before click, as with a real pointer, so a button with BtnFX plays its
        // hover sound first.
        ExecuteEvents.Execute(button, pointer, ExecuteEvents.pointerEnterHandler);
        ExecuteEvents.Execute(button, pointer, ExecuteEvents.pointerClickHandler);
    }

    static void Show(string text)
    {
        foreach (GameObject o in Engine.Objects.Where(o => o.activeInHierarchy && o.name.Contains(text)).ToList())
        {
            Console.WriteLine(o.name + " " + o.transform.position + " rotation " + o.transform.eulerAngles);
            foreach (Component c in o.GetComponents<Component>().Where(c => !(c is Transform)))
            {
                // Only public instance fields of simple types are listed: primitives, enums,
                // strings, sprites, UnityEngine value types such as Vector3 or Color, and
                // dictionaries. Other object references are left out, and the UnityEngine test
                // applies only to value types, because && binds before ||.
                IEnumerable<string> values = c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)
                    .Where(f => (f.FieldType.IsPrimitive || f.FieldType.IsEnum || f.FieldType == typeof(string) || f.FieldType == typeof(Sprite)
                        || f.FieldType.IsValueType && f.FieldType.Namespace == "UnityEngine" || typeof(IDictionary).IsAssignableFrom(f.FieldType)))
                    .Select(f => f.Name + "=" + Format(f.GetValue(c)));
                Console.WriteLine("  " + c.GetType().Name + ": " + string.Join(", ", values));
            }
        }
    }

    static string Format(object value)
    {
        // Sprites print by name, and dictionaries as {key: value ...} with each value formatted
        // the same way. Floats get at most two decimals, so 0.333f gives 0.33 and 2f gives 2.
        if (value is Sprite) return ((Sprite)value).name;
        IDictionary dictionary = value as IDictionary;
        if (dictionary == null) return value is float ? ((float)value).ToString("0.##", CultureInfo.InvariantCulture) : Convert.ToString(value, CultureInfo.InvariantCulture);
        return "{" + string.Join(" ", dictionary.Keys.Cast<object>().Select(k => k + ": " + Format(dictionary[k]))) + "}";
    }
}

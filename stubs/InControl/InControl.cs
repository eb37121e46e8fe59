// Stand-in for InControl: player action sets read the keyboard and mouse (held by name in
// UnityEngine.Input) and gamepads (InputDevice, whose controls the host holds). The
// InControlManager script advances every set once a frame, before the game's scripts read them.
using System.Collections.Generic;
using UnityEngine;

namespace InControl
{
    public enum Key { Escape, Return, Space, LeftControl, UpArrow, DownArrow, LeftArrow, RightArrow, A, D, E, H, J, K, L, P, S, W, X }
    public enum Mouse { LeftButton, RightButton, NegativeX, PositiveX, NegativeY, PositiveY }
    public enum InputControlType
    {
        LeftStickUp, LeftStickDown, LeftStickLeft, LeftStickRight,
        RightStickUp, RightStickDown, RightStickLeft, RightStickRight,
        DPadUp, DPadDown, DPadLeft, DPadRight,
        Action1, Action2, Action3, Action4,
        LeftBumper, RightBumper, LeftTrigger, RightTrigger, Command
    }

    /// <summary>A gamepad: the host holds and releases its controls.</summary>
    public class InputDevice
    {
        public readonly HashSet<InputControlType> held = new HashSet<InputControlType>();

        /// <summary>Holding a control makes this the active device.</summary>
        public void Hold(InputControlType control, bool down)
        {
            if (down) { held.Add(control); InputManager.ActiveDevice = this; }
            else held.Remove(control);
        }
    }

    /// <summary>
    /// ActiveDevice here starts null and stays null until a gamepad control is held, unlike
    /// InControl, whose ActiveDevice gives a null device object rather than null.
    /// </summary>
    public static class InputManager
    {
        /// <summary>The gamepad used last.</summary>
        public static InputDevice ActiveDevice;
        internal static readonly List<PlayerActionSet> sets = new List<PlayerActionSet>();
        internal static Vector3 mouseDelta;
        static Vector3 lastMouse;

        internal static void Update()
        {
            mouseDelta = Input.mousePosition - lastMouse;
            lastMouse = Input.mousePosition;
            foreach (PlayerActionSet set in sets) set.Update();
        }

        internal static void Reset()
        {
            sets.Clear();
            ActiveDevice = null;
        }
    }

    [DefaultExecutionOrder(-1000)]
    public class InControlManager : MonoBehaviour
    {
        void Awake() { DontDestroyOnLoad(gameObject); }
        void Update() { InputManager.Update(); }
    }

    /// <summary>With no Device it reads the keyboard and mouse bindings and the active gamepad;
    /// with one, only that gamepad.</summary>
    public class PlayerActionSet
    {
        readonly List<PlayerAction> actions = new List<PlayerAction>();
        public InputDevice Device { get; set; }

        protected PlayerActionSet() { InputManager.sets.Add(this); }

        /// <summary>
        /// The name is ignored here, whereas InControl keeps it as the action's name.
        /// </summary>
        protected PlayerAction CreatePlayerAction(string name)
        {
            PlayerAction action = new PlayerAction();
            actions.Add(action);
            return action;
        }

        protected PlayerTwoAxisAction CreateTwoAxisPlayerAction(PlayerAction negativeX, PlayerAction positiveX, PlayerAction negativeY, PlayerAction positiveY)
        {
            return new PlayerTwoAxisAction(negativeX, positiveX, negativeY, positiveY);
        }

        internal void Update()
        {
            foreach (PlayerAction action in actions) action.Update(Device);
        }
    }

    public class PlayerAction
    {
        readonly List<object> bindings = new List<object>();
        public bool IsPressed { get; private set; }
        /// <summary>True in the frame it went down.</summary>
        public bool WasPressed { get; private set; }

        public void AddDefaultBinding(Key key) { bindings.Add(key); }
        public void AddDefaultBinding(Mouse control) { bindings.Add(control); }
        public void AddDefaultBinding(InputControlType control) { bindings.Add(control); }

        internal void Update(InputDevice device)
        {
            bool pressed = false;
            InputDevice gamepad = device ?? InputManager.ActiveDevice;
            foreach (object binding in bindings)
            {
                if (binding is InputControlType) pressed |= gamepad != null && gamepad.held.Contains((InputControlType)binding);
                else if (device == null) pressed |= IsHeld(binding);
            }
            WasPressed = pressed && !IsPressed;
            IsPressed = pressed;
        }

        static bool IsHeld(object binding)
        {
            Vector3 d = InputManager.mouseDelta;
            switch (binding is Mouse ? (Mouse)binding : (Mouse)(-1))
            {
                case Mouse.PositiveX: return d.x > 0;
                case Mouse.NegativeX: return d.x < 0;
                case Mouse.PositiveY: return d.y > 0;
                case Mouse.NegativeY: return d.y < 0;
                default: return Input.GetKey(binding.ToString());
            }
        }

        public static implicit operator bool(PlayerAction action) { return action.IsPressed; }
    }

    public class PlayerTwoAxisAction
    {
        readonly PlayerAction negativeX, positiveX, negativeY, positiveY;

        internal PlayerTwoAxisAction(PlayerAction negativeX, PlayerAction positiveX, PlayerAction negativeY, PlayerAction positiveY)
        {
            this.negativeX = negativeX; this.positiveX = positiveX; this.negativeY = negativeY; this.positiveY = positiveY;
        }

        /// <summary>
        /// X and Y are only -1, 0 or 1 here, from whether the opposing actions are pressed, whereas
        /// InControl gives analog values in between.
        /// </summary>
        public float X { get { return (positiveX.IsPressed ? 1 : 0) - (negativeX.IsPressed ? 1 : 0); } }
        public float Y { get { return (positiveY.IsPressed ? 1 : 0) - (negativeY.IsPressed ? 1 : 0); } }
    }
}

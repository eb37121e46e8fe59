/*
 * Defines the game's named input actions on InControl's PlayerActionSet and offers two factories
 * that fill in default bindings, one for keyboard and mouse and one for a gamepad. Both factories
 * start from the same constructor, so every action exists in either set and only the bindings
 * differ. Other scripts poll the result, as MenuManager does with Menu, Enter, Attack and the four
 * directions, and PickupWeapon does with PickupWeapon.
 */
using UnityEngine;
using InControl;

public class PlayerActions : PlayerActionSet {
	public PlayerAction ReleaseWeapon;
	public PlayerAction PickupWeapon;
	public PlayerAction Quit;
	public PlayerAction Enter;
	public PlayerAction Green;
	public PlayerAction Red;
	public PlayerAction Attack;
	public PlayerAction Dash;
	public PlayerAction Left;
	public PlayerAction Right;
	public PlayerAction Up;
	public PlayerAction Down;
	public PlayerTwoAxisAction Rotate;
	public PlayerAction TargetLeft;
	public PlayerAction TargetRight;
	public PlayerAction TargetUp;
	public PlayerAction TargetDown;
	public PlayerAction RestartGame;
	public PlayerAction Menu;
	public PlayerAction Start;
	public PlayerTwoAxisAction TargetMove;

	/// <summary>
	/// Creates each single action under a string name, then composes the two-axis actions; Rotate
	/// and TargetMove must come after their four direction actions because they are built from
	/// those already-created objects.
	/// </summary>
	public PlayerActions() {
		ReleaseWeapon = CreatePlayerAction("ReleaseWeapon");
		PickupWeapon = CreatePlayerAction("PickupWeapon");
		Quit = CreatePlayerAction("Quit");
		Enter = CreatePlayerAction("Enter");
		Start = CreatePlayerAction("Start");
		Green = CreatePlayerAction("Green");
		Red = CreatePlayerAction("Red");
		Attack = CreatePlayerAction("Attack");
		Dash = CreatePlayerAction("Dash");
		Left = CreatePlayerAction("Left");
		Right = CreatePlayerAction("Right");
		Up = CreatePlayerAction("Up");
		Down = CreatePlayerAction("Down");
		// Left and Right drive the horizontal axis and Down and Up the vertical, so holding Right
		// and Up together reads as a positive diagonal.
		Rotate = CreateTwoAxisPlayerAction(Left, Right, Down, Up);
		TargetLeft = CreatePlayerAction("TargetLeft");
		TargetRight = CreatePlayerAction("TargetRight");
		TargetUp = CreatePlayerAction("TargetUp");
		TargetDown = CreatePlayerAction("TargetDown");
		RestartGame = CreatePlayerAction("RestartGame");
		Menu = CreatePlayerAction("Menu");
		TargetMove = CreateTwoAxisPlayerAction(TargetLeft, TargetRight, TargetDown, TargetUp);
	}

	/// <summary>
	/// Keyboard and mouse defaults; Start gets no default binding here, so it does not fire for
	/// players built with this set unless rebound.
	/// </summary>
	public static PlayerActions CreateWithKeyboardBindings() {
		var actions = new PlayerActions();
		actions.Quit.AddDefaultBinding(Key.Escape);
		actions.Enter.AddDefaultBinding(Key.Return);
		actions.Green.AddDefaultBinding(Key.H);
		actions.Red.AddDefaultBinding(Key.J);
		actions.RestartGame.AddDefaultBinding(Key.X);
		// Return is bound to both Enter and RestartGame, so one press of Return triggers both
		// actions in the same frame.
		actions.RestartGame.AddDefaultBinding(Key.Return);
		actions.Menu.AddDefaultBinding(Key.P);
		actions.Attack.AddDefaultBinding(Key.K);
		actions.Attack.AddDefaultBinding(Mouse.LeftButton);
		actions.Dash.AddDefaultBinding(Key.L);
		actions.Dash.AddDefaultBinding(Key.LeftControl);
		actions.Dash.AddDefaultBinding(Mouse.RightButton);
		actions.PickupWeapon.AddDefaultBinding(Key.E);
		actions.ReleaseWeapon.AddDefaultBinding(Key.Space);
		actions.Up.AddDefaultBinding(Key.UpArrow);
		actions.Up.AddDefaultBinding(Key.W);
		actions.Down.AddDefaultBinding(Key.DownArrow);
		actions.Down.AddDefaultBinding(Key.S);
		actions.Left.AddDefaultBinding(Key.LeftArrow);
		actions.Left.AddDefaultBinding(Key.A);
		actions.Right.AddDefaultBinding(Key.RightArrow);
		actions.Right.AddDefaultBinding(Key.D);
		// The aim actions read mouse movement along each axis, so TargetMove follows the mouse
		// motion rather than a key press.
		actions.TargetUp.AddDefaultBinding(Mouse.PositiveY);
		actions.TargetDown.AddDefaultBinding(Mouse.NegativeY);
		actions.TargetLeft.AddDefaultBinding(Mouse.NegativeX);
		actions.TargetRight.AddDefaultBinding(Mouse.PositiveX);
		return actions;
	}

	/// <summary>
	/// Gamepad defaults; several buttons feed more than one action, such as Command for both Start
	/// and Menu, and Action3 for both Attack and RestartGame.
	/// </summary>
	public static PlayerActions CreateWithJoystickBindings() {
		var actions = new PlayerActions();
		actions.Quit.AddDefaultBinding(InputControlType.LeftBumper);
		actions.Quit.AddDefaultBinding(InputControlType.LeftTrigger);
		actions.Start.AddDefaultBinding(InputControlType.Command);
		actions.Green.AddDefaultBinding(InputControlType.Action1);
		actions.Red.AddDefaultBinding(InputControlType.Action2);
		actions.RestartGame.AddDefaultBinding(InputControlType.Action3);
		// Menu keeps the P key in the gamepad set too, so the pause menu can still be toggled from
		// the keyboard.
		actions.Menu.AddDefaultBinding(Key.P);
		actions.Menu.AddDefaultBinding(InputControlType.Command);
		actions.Attack.AddDefaultBinding(InputControlType.Action3);
		actions.Attack.AddDefaultBinding(InputControlType.RightBumper);
		actions.Dash.AddDefaultBinding(InputControlType.RightTrigger);
		actions.PickupWeapon.AddDefaultBinding(InputControlType.Action4);
		// LeftBumper and LeftTrigger also drive Quit, so dropping a weapon with them triggers Quit
		// as well.
		actions.ReleaseWeapon.AddDefaultBinding(InputControlType.LeftBumper);
		actions.ReleaseWeapon.AddDefaultBinding(InputControlType.LeftTrigger);
		actions.Up.AddDefaultBinding(InputControlType.LeftStickUp);
		actions.Up.AddDefaultBinding(InputControlType.DPadUp);
		actions.Down.AddDefaultBinding(InputControlType.LeftStickDown);
		actions.Down.AddDefaultBinding(InputControlType.DPadDown);
		actions.Left.AddDefaultBinding(InputControlType.LeftStickLeft);
		actions.Left.AddDefaultBinding(InputControlType.DPadLeft);
		actions.Right.AddDefaultBinding(InputControlType.LeftStickRight);
		actions.Right.AddDefaultBinding(InputControlType.DPadRight);
		actions.TargetUp.AddDefaultBinding(InputControlType.RightStickUp);
		actions.TargetDown.AddDefaultBinding(InputControlType.RightStickDown);
		actions.TargetLeft.AddDefaultBinding(InputControlType.RightStickLeft);
		actions.TargetRight.AddDefaultBinding(InputControlType.RightStickRight);
		return actions;
	}
}

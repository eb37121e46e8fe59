/*
 * Lets players join by pressing Enter or Attack on the keyboard or a gamepad, rebuilding
 * GameManager.playerActions each time the scene opens. The keyboard joins through the shared
 * keyboardListener at most once, and each gamepad gets its own PlayerActions bound to its device,
 * up to maxPlayers. The first join starts a 0.1-second wait, after which character selection
 * loads.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using InControl;

public class SceneJoinGame : MonoBehaviour {

    private bool gameStarted;

	// Use this for initialization
	void Start () {

        // Clears earlier joins so each visit starts with no players; list order becomes player
        // order, and character selection reads entry 0.
        GameManager.Instance.playerActions.Clear();
	}
	
	// Update is called once per frame
	void Update () {

	    if (GameManager.Instance.keyboardListener.Quit.WasPressed || GameManager.Instance.joystickListener.Quit.WasPressed)
        {
            Application.LoadLevel("MainMenu");
        }

        // The press is attributed to InputManager.ActiveDevice and ignored if that device already
        // has a player.
        if (JoinButtonWasPressedOnListener(GameManager.Instance.joystickListener))
        {
            var inputDevice = InputManager.ActiveDevice;

            if (ThereIsNoPlayerUsingJoystick(inputDevice))
            {
                AddInputDevice(inputDevice);
                AudioManager.Instance.BtnClick();

                // Only the first join starts the load; joins made during the 0.1-second wait are
                // still added.
                if (!gameStarted)
                {
                    StartGame();
                }
            }
        }

        if (JoinButtonWasPressedOnListener(GameManager.Instance.keyboardListener))
        {
            if (ThereIsNoPlayerUsingKeyboard())
            {
                AddInputDevice(null); // Add keyboard...
                AudioManager.Instance.BtnClick();

                if (!gameStarted)
                {
                    StartGame();
                }
            }
        }
	}

    void AddInputDevice(InputDevice inputDevice)
    {
        // Past maxPlayers the device is not added.
        if (GameManager.Instance.playerActions.Count < GameManager.Instance.maxPlayers)
        {
            if (inputDevice == null)
            {
                GameManager.Instance.playerActions.Add(GameManager.Instance.keyboardListener);
                Debug.Log("keyboardListener");
            }
            else
            {
                // Each gamepad gets its own bindings tied to its device, so players' inputs stay
                // apart.
                PlayerActions actions = PlayerActions.CreateWithJoystickBindings();
                actions.Device = inputDevice;
                GameManager.Instance.playerActions.Add(actions);
                Debug.Log("joystickListener");
            }
        }
    }

    bool ThereIsNoPlayerUsingKeyboard()
    {
        return FindPlayerUsingKeyboard() == null;
    }

    bool ThereIsNoPlayerUsingJoystick(InputDevice inputDevice)
    {
        return FindPlayerUsingJoystick(inputDevice) == null;
    }

    PlayerActions FindPlayerUsingKeyboard()
    {
        var playerCount = GameManager.Instance.playerActions.Count;
        for (var i = 0; i < playerCount; i++)
        {
            var player = GameManager.Instance.playerActions[i];

            // The keyboard player is recognised by reference to the shared keyboardListener, not
            // by device.
            if (player == GameManager.Instance.keyboardListener) // keyboard
            {
                return player;
            }
        }

        return null;
    }

    PlayerActions FindPlayerUsingJoystick(InputDevice inputDevice)
    {
        var playerCount = GameManager.Instance.playerActions.Count;
        for (var i = 0; i < playerCount; i++)
        {
            var player = GameManager.Instance.playerActions[i];

            // Matching by device keeps one gamepad from joining twice.
            if (player.Device == inputDevice) // joystick
            {
                return player;
            }
        }

        return null;
    }

    bool JoinButtonWasPressedOnListener(PlayerActions actions)
    {
        return actions.Enter.WasPressed || actions.Attack.WasPressed;
    }

    public void StartGame()
    {
        gameStarted = true;
        StartCoroutine(StartGameCoroutine());
    }

    IEnumerator StartGameCoroutine()
    {
        // The level loads after 0.1 seconds, leaving a short window for more joins.
        yield return new WaitForSeconds(0.1f);

        PhotonNetwork.LoadLevel("SceneChooseCharacters");
    }
}

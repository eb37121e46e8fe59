using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Game-wide settings and the players who joined; kept across scene loads, so the joined players
/// and the chosen character outlive the scene change.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager Instance;

    public int modeType = 0; //0 story mode, 1 survival mode
    public bool isMobileVersion;
    public int maxPlayers = 4;
    public int characterType;
    public float orthographicSizePC = 5f;
    public float orthographicSizeMobile = 4f;

    //the action sets of the players who joined, in joining order
    public List<PlayerActions> playerActions = new List<PlayerActions>();
    public PlayerActions keyboardListener;
    public PlayerActions joystickListener;

    void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(gameObject);
        keyboardListener = PlayerActions.CreateWithKeyboardBindings();
        joystickListener = PlayerActions.CreateWithJoystickBindings();
    }
}

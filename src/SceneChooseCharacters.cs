/*
 * Lets the first joined player's keyboard or gamepad drive the character selection buttons by
 * sending them synthetic pointer enter, exit and submit events, so they show hover state as with a
 * mouse. The highlighted index wraps at both ends of the button array, and the buttons themselves
 * call BtnPlay or BtnBack.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SceneChooseCharacters : MonoBehaviour {

    public Button[] buttonsNavigation;
    /// <summary>
    /// Index of the highlighted button; the Exit field holds the previous one so it can receive a
    /// pointer exit.
    /// </summary>
    public int currrentNavigationButtomEnter;
    public int currrentNavigationButtomExit;

    private PointerEventData pointer;

    void Start()
    {
        pointer = new PointerEventData(EventSystem.current);

        currrentNavigationButtomEnter = 0;
        currrentNavigationButtomExit = 0;
        // Highlights the first button on load, so buttonsNavigation must not be empty.
        ExecuteEvents.Execute(buttonsNavigation[currrentNavigationButtomEnter].gameObject, pointer, ExecuteEvents.pointerEnterHandler);       
    }

    void Update()
    {
        // Only playerActions[0] navigates; on mobile or with no joined player, input is ignored.
        if(GameManager.Instance.playerActions.Count > 0 && !GameManager.Instance.isMobileVersion && GameManager.Instance.playerActions[0] != null){
            if (GameManager.Instance.playerActions[0].Quit.WasPressed)
            {
                PhotonNetwork.LoadLevel("MainMenu");
            }

            if (GameManager.Instance.playerActions[0].Enter.WasPressed || GameManager.Instance.playerActions[0].Attack.WasPressed || GameManager.Instance.playerActions[0].Start.WasPressed)
            {
                AudioManager.Instance.BtnClick();
                // A submit event acts as a click on the highlighted button.
                ExecuteEvents.Execute(buttonsNavigation[currrentNavigationButtomEnter].gameObject, pointer, ExecuteEvents.submitHandler);
            }

            if(GameManager.Instance.playerActions[0].Up.WasPressed || GameManager.Instance.playerActions[0].Left.WasPressed){
                currrentNavigationButtomExit = currrentNavigationButtomEnter;
                currrentNavigationButtomEnter--;

                // Wraps to the last button, e.g. with 3 buttons, moving up from 0 lands on 2.
                if(currrentNavigationButtomEnter < 0){
                    currrentNavigationButtomEnter = buttonsNavigation.Length - 1;
                }
                AudioManager.Instance.BtnHover();
                // The new button gets its enter event before the old one gets its exit.
                ExecuteEvents.Execute(buttonsNavigation[currrentNavigationButtomEnter].gameObject, pointer, ExecuteEvents.pointerEnterHandler);
                ExecuteEvents.Execute(buttonsNavigation[currrentNavigationButtomExit].gameObject, pointer, ExecuteEvents.pointerExitHandler);
            }

            if(GameManager.Instance.playerActions[0].Down.WasPressed || GameManager.Instance.playerActions[0].Right.WasPressed){
                currrentNavigationButtomExit = currrentNavigationButtomEnter;
                currrentNavigationButtomEnter++;

                // Wraps to the first button, e.g. with 3 buttons, moving down from 2 lands on 0.
                if(currrentNavigationButtomEnter >= buttonsNavigation.Length){
                    currrentNavigationButtomEnter = 0;
                }
                AudioManager.Instance.BtnHover();
                ExecuteEvents.Execute(buttonsNavigation[currrentNavigationButtomEnter].gameObject, pointer, ExecuteEvents.pointerEnterHandler);
                ExecuteEvents.Execute(buttonsNavigation[currrentNavigationButtomExit].gameObject, pointer, ExecuteEvents.pointerExitHandler);
            }
        }
    }

    //called by buttons
    public void BtnPlay(int characterType){
        // The chosen character is stored on GameManager before the level load.
        GameManager.Instance.characterType = characterType;

        PhotonNetwork.LoadLevel("LevelMain");
    }

    public void BtnBack(){
        PhotonNetwork.LoadLevel("MainMenu");
    }
}

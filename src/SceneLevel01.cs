/*
 * Opens an external web page when its button handler runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class SceneLevel01 : MonoBehaviour {

    public void BtnGreenlight()
    {
        Application.OpenURL("https://steamcommunity.com/sharedfiles/filedetails/?id=570329554");
    }
}

/*
 * Shows this scene before the main menu: on mobile it waits three seconds and destroys the
 * inControl object first, elsewhere it loads the main menu at once.
 */
using UnityEngine;

public class SceneEarlyAccess : MonoBehaviour {

    public GameObject inControl;

	void Start () {
        if (GameManager.Instance.isMobileVersion)
        {
            // Invoke finds the method by its string name, so renaming LoadMainMenu would break the
            // delay.
            Invoke("LoadMainMenu", 3.0f);
        }
        else
        {
            LoadMainMenu();
        }
	}

    public void LoadMainMenu()
    {
       
        if (GameManager.Instance.isMobileVersion)
        {
            // destroy in control...
            Destroy(inControl);
            PhotonNetwork.LoadLevel("MainMenu");
        }
        else
        {
            PhotonNetwork.LoadLevel("MainMenu");
        }
        
    }
}

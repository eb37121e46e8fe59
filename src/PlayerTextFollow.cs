/*
 * Floating label that tracks a player with a fixed offset and shows textToShow, which the player
 * sets to its name or health. The text is reapplied every frame so later changes appear.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerTextFollow : MonoBehaviour {

	public PlayerController playerController;
	Text text;
	public float offsetX;
	public float offsetY;
	public string textToShow = string.Empty;

	// Use this for initialization
	void Start () {
		GetComponent<Text>().text = textToShow;
	}

	// Update is called once per frame
	void Update () {
		// Without a player the label stays in place but still updates its text.
		if (playerController != null)
		{
			Vector3 pos = playerController.transform.position;
			transform.position = new Vector3(pos.x + offsetX, pos.y + offsetY, pos.z);
		}

    GetComponent<Text>().text = textToShow;
	}
}

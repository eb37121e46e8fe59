/*
 * Moves this object onto the player's position every frame while a player is assigned.
 */
using UnityEngine;

public class PointLightFollow : MonoBehaviour {

    public PlayerController playerController;

	void Update () {
        if (playerController != null)
        {
            transform.position = playerController.transform.position;
        }
	}
}

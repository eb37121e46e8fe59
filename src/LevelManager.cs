using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Starts the level's offline room, spawns one player per joined entry as the chosen character,
/// and shows the completed canvas when EnemyManager completes the level.
/// </summary>
public class LevelManager : MonoBehaviour
{
    //player prefab of each characterType
    public string[] playerPrefabNames;
    public GameObject canvasLevelCompleted;
    public bool levelCompleted;

    void Start()
    {
        canvasLevelCompleted.SetActive(false);
        PhotonNetwork.offlineMode = true;
        PhotonNetwork.CreateRoom("LevelMain");
    }

    void OnJoinedRoom()
    {
        List<PlayerActions> playerActions = GameManager.Instance.playerActions;
        // Nobody joins through InControl on mobile: one touch player plays without actions.
        int playerCount = GameManager.Instance.isMobileVersion ? 1 : playerActions.Count;
        for (int i = 0; i < playerCount; i++)
        {
            GameObject playerGO = PhotonNetwork.Instantiate(playerPrefabNames[GameManager.Instance.characterType], new Vector3(i, 0, 0), Quaternion.identity, 0);
            PlayerController playerController = playerGO.GetComponent<PlayerController>();
            playerController.Actions = i < playerActions.Count ? playerActions[i] : null;
            playerController.photonView.RPC("InstantiatePlayerName", PhotonTargets.AllBufferedViaServer, "P" + (i + 1));
            playerController.photonView.RPC("InstantiatePlayerHealth", PhotonTargets.AllBufferedViaServer, playerController.health.ToString());
        }
    }

    public void SetLevelCompleted(bool levelCompleted)
    {
        this.levelCompleted = levelCompleted;
        canvasLevelCompleted.SetActive(levelCompleted);
    }
}

/*
 * Counts enemy deaths and, in mode 0, marks the level complete when the dead count equals the
 * created count. Awake publishes the component as Instance so enemies can report deaths. The
 * created count is sent over the Photon stream from the owning client to the others.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemyManager : Photon.MonoBehaviour
{
    public int totalDeadEnemies = 0;
    //enemies currently visible on the screen
    public List<GameObject> visibleEnemies = new List<GameObject>();
    
    
    /// <summary>
    /// Kill target for the level. It is overwritten by SetTotalCreatedEnemies and, on non-owning
    /// clients, by the value received in SerializeState.
    /// </summary>
    public int totalCreatedEnemies = 6;
    public static EnemyManager Instance = null;

    void Awake()
    {
        Instance = this;
    }

    void Update()
    {
        switch (GameManager.Instance.modeType)
        {
            case 0: //story mode
                if (totalDeadEnemies == totalCreatedEnemies)
                {
                    GameObject levelManagerObject = GameObject.Find("LevelManager");
                    if(levelManagerObject != null)
                    {
                        LevelManager levelManager = levelManagerObject.GetComponent<LevelManager>();
                        if(levelManager != null)
                        {
                            // Resetting the count before completing stops the check from firing
                            // again on later frames. If no LevelManager is found, the count is
                            // left as it is and the check is retried every frame.
                            totalDeadEnemies = 0;
                            levelManager.levelCompleted = true;
                            levelManager.SetLevelCompleted(true);
                        }
                    }
                    
                }
                break;
        }
        
    }

    public void IncreaseTotalDeadEnemies ()
	{
        totalDeadEnemies++;
	}

    public void IncreaseTotalDeadEnemies(int numEnemies)
    {
        totalDeadEnemies += numEnemies;
    }

    public void SetTotalCreatedEnemies (int numEnemies)
    {
        totalCreatedEnemies = numEnemies;
    }

    #region synchro
    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        SerializeState(stream, info);
    }

    void SerializeState(PhotonStream stream, PhotonMessageInfo info)
    {
        if (stream.isWriting)
        {
            stream.SendNext(totalCreatedEnemies);
        }
        else
        {
            // Reads must match the writes in type and order. Only the created count is synced; the
            // dead count stays local to each client.
            totalCreatedEnemies = (int)stream.ReceiveNext();
        }
     }

    #endregion
}

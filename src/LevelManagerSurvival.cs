using UnityEngine;

/// <summary>
/// Spawns random enemies inside its spawn area, which is centred on this object, in survival mode.
/// </summary>
public class LevelManagerSurvival : MonoBehaviour
{
    public static LevelManagerSurvival Instance;

    public string[] enemyPrefabNames;
    public Vector2 spawnAreaSize = new Vector2(10f, 6f);

    void Awake()
    {
        Instance = this;
    }

    public void InstantiateRandomEnemy(int amount)
    {
        for (int i = 0; i < amount; i++)
        {
            Vector3 position = transform.position + new Vector3(Random.Range(-0.5f, 0.5f) * spawnAreaSize.x, Random.Range(-0.5f, 0.5f) * spawnAreaSize.y, 0);
            PhotonNetwork.InstantiateSceneObject(enemyPrefabNames[Random.Range(0, enemyPrefabNames.Length)], position, Quaternion.identity, 0, null);
        }
    }
}

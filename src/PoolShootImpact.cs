/*
 * Keeps a reusable list of pooledObject copies reachable through the static Instance: Start
 * creates pooledAmount inactive copies, and getPooledObject hands out the first inactive one,
 * growing the list when allowed.
 */
using UnityEngine;
using System.Collections.Generic;

public class PoolShootImpact : MonoBehaviour {

    public static PoolShootImpact Instance;

    public GameObject pooledObject;
    private List<GameObject> pooledObjects;
    public int pooledAmount = 20;

    public bool willGrow = true;

    void Awake()
    {
        Instance = this;
    }

    void Start(){

        //instatiate the desired amount pooled
        pooledObjects = new List<GameObject>();
        for (int i = 0; i < pooledAmount; i++)
        {
            GameObject obj = (GameObject)Instantiate(pooledObject);
            obj.SetActive(false);
            pooledObjects.Add(obj);
        }
    }

    public GameObject getPooledObject()
    {
        for (int i = 0; i < pooledObjects.Count; i++)
        {
            // An object counts as free whenever it is inactive, so callers hand it back by
            // deactivating it.
            if (!pooledObjects[i].activeInHierarchy)
            {
                return pooledObjects[i];
            }
        }

        if (willGrow)
        {
            // The new copy is not deactivated, so it keeps the prefab's active state; with
            // willGrow false a full pool returns null.
            GameObject obj = (GameObject)Instantiate(pooledObject);
            pooledObjects.Add(obj);
            return obj;
        }
        return null;
    }
}

/*
 * Recycles instances of one prefab. GetObject reuses an inactive instance or instantiates a new
 * one tagged with a PooledObject that points back here. ReturnObject deactivates the instance and
 * parks it under the parent for reuse, and objects from another pool or from none are destroyed
 * instead.
 */
using System.Collections.Generic;
using UnityEngine;

public class ZSimpleObjectPool
{
    public GameObject prefab;
    private Transform m_Parent;
    Stack<GameObject> inactiveInstances = new Stack<GameObject>();

    public ZSimpleObjectPool(Transform parent, GameObject thePrefab)
    {
        m_Parent = parent;
        prefab = thePrefab;
    }

    public GameObject GetObject()
    {
        GameObject spawnedGameObject;

        if (inactiveInstances.Count > 0)
        {
            // Reused instances keep whatever state they had when returned; only the parent and
            // active flag are set here.
            spawnedGameObject = inactiveInstances.Pop();
        }
        else
        {
            spawnedGameObject = (GameObject)GameObject.Instantiate(prefab);
            PooledObject pooledObject = spawnedGameObject.AddComponent<PooledObject>();
            pooledObject.pool = this;
        }

        // Remove the optional parent.
        spawnedGameObject.transform.SetParent(null);

        spawnedGameObject.SetActive(true);
        return spawnedGameObject;
    }

    public void ReturnObject(GameObject toReturn)
    {
        if (toReturn == null) return;
        PooledObject pooledObject = toReturn.GetComponent<PooledObject>();

        // The PooledObject check lets a pool accept only its own instances.
        if (pooledObject != null && pooledObject.pool == this)
        {
            // Assign the optional parent.
            toReturn.transform.SetParent(m_Parent);

            toReturn.SetActive(false);
            inactiveInstances.Push(toReturn);
        }
        else
        {
            Debug.LogWarning(toReturn.name + " was returned to a pool it wasn't spawned from! Destroying.");
            GameObject.Destroy(toReturn);
        }
    }
}

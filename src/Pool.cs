/*
 * Holds a fixed-size array of prefab instances that are created inactive. GetObject hands one out
 * by activating it, and callers return it by deactivating it.
 */
using UnityEngine;

public class Pool : MonoBehaviour
{
    GameObject[] ObjectPool;
    GameObject ObjectToPool;

    /// <summary>
    /// GetObject reads ObjectPool, so CreatePool has to run first.
    /// </summary>
    public void CreatePool(GameObject ObjectToPool, int numberOfObjects)
    {
        ObjectPool = new GameObject[numberOfObjects];
        this.ObjectToPool = ObjectToPool;
        for (int i = 0; i < ObjectPool.Length; i++)
        {
            ObjectPool[i] = Instantiate(ObjectToPool);
            ObjectPool[i].SetActive(false);
        }
    }

    public GameObject GetObject()
    {
        // Returns the first inactive instance, or re-creates the first destroyed one.
        for (int i = 0; i < ObjectPool.Length; i++)
        {
            // Unity's object truth test is false for destroyed instances as well as for null,
            // which sends both to the else branch.
            if (ObjectPool[i])
            {
                if (!ObjectPool[i].activeSelf)
                {
                    ObjectPool[i].SetActive(true);
                    return ObjectPool[i];
                }
            }
            else
            {
                ObjectPool[i] = Instantiate(ObjectToPool);
                ObjectPool[i].SetActive(true);
                return ObjectPool[i];
            }
        }

        // Null means every slot holds an active instance, because the pool never grows beyond
        // numberOfObjects.
        return null;
    }
}

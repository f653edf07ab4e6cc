/*
 * Pools fake balls under this object. Start creates numFakeBallToSpawn inactive copies named with
 * _READY and publishes the pool and instance statically. GetUsableFakeBallFromPool returns the
 * first inactive ball whose name lacks NOTAVAILABLE and reactivates its model child. When none is
 * free, it creates, adds and returns a new inactive one.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class FakeBallPoolMgr : MonoBehaviour
{
    public static FakeBallPoolMgr instance;

    public static List<GameObject> fakeBallPool;

    public GameObject fakeBallPrefab;
    public int numFakeBallToSpawn = 30;
    GameObject pooledObjectFolder;

    private void Start()
    {
        instance = this;

        pooledObjectFolder = this.gameObject;
        fakeBallPool = new List<GameObject>();

        for (int i = 1; i <= numFakeBallToSpawn; i++)
        {
            GameObject newFakeBall = Instantiate(fakeBallPrefab);

            SetParentTransform(newFakeBall);

            newFakeBall.name = newFakeBall.name + "_READY";

            newFakeBall.SetActive(false);
            fakeBallPool.Add(newFakeBall);
        }
    }

    private void SetParentTransform(GameObject gameObjectRef)
    {
        if (pooledObjectFolder != null)
        {
            gameObjectRef.transform.parent = pooledObjectFolder.transform;
        }
    }

    public GameObject GetUsableFakeBallFromPool()
    {
        // Both tests are needed, because a retired ball is inactive at once but stays marked
        // NOTAVAILABLE until FakeBallDisable renames it.
        GameObject usableFakeBall = fakeBallPool.Where(item => !(item.activeSelf) && !(item.name.Contains("NOTAVAILABLE"))).FirstOrDefault();

        if (usableFakeBall != null)
        {

            Transform usableFakeBallModel = usableFakeBall.transform.GetChild(0);

            if (usableFakeBallModel != null)
            {
                usableFakeBallModel.gameObject.SetActive(true);
            }

            // Returned inactive, so fields read by BallFake.OnEnable can be set before the caller
            // activates it.
            return usableFakeBall;

        }
        else
        {
            GameObject newFakeBall = Instantiate(fakeBallPrefab);
            newFakeBall.name = newFakeBall.name + "_INSTANTIATED_READY";

            SetParentTransform(newFakeBall);

            newFakeBall.SetActive(false);

            fakeBallPool.Add(newFakeBall);

            return newFakeBall;
        }

    }

}

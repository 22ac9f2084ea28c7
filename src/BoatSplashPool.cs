/*
 * Keeps a ring of 400 splash objects created under this object in Start from the static
 * objectPrefab, which must be set before then. get() hands them out in round-robin order,
 * resetting and reactivating each one even if it is still showing.
 */
using System.Collections.Generic;
using UnityEngine;

public class BoatSplashPool : MonoBehaviour {

    static BoatSplashPool instance;

    public static GameObject objectPrefab;
    const int NoOfObjects = 400;
    List<GameObject> objects;
    int objectCount;

    void Start () {
        instance = this;

        objects = new List<GameObject>();
        for (int i = 0; i < NoOfObjects; i++)
        {
            GameObject splash = Instantiate(objectPrefab, Vector3.zero, Quaternion.identity);
            splash.transform.parent = transform;
            objects.Add(splash);
            splash.SetActive(false);
        }
        objectCount = 0;
    }

    /// <summary>
    /// The cursor wraps, so the 401st call returns the first object again.
    /// </summary>
    GameObject getObject(Vector3 position)
    {
        GameObject splash = objects[objectCount];
        objectCount++;
        if (objectCount >= NoOfObjects)
            objectCount = 0;

        SplashScript splashScript = splash.GetComponent<SplashScript>();
        splashScript.Reset();
        splashScript.transform.position = position;

        splash.SetActive(true);
        return splash;
    }

    public static GameObject get(Vector3 position)
    {
        return instance.getObject(position);
    }
}

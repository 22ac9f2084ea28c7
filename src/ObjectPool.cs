/*
 * Pre-creates NoOfObjects inactive copies of a prefab under this object in Awake and hands them
 * out in round-robin order through get. Each pool registers itself in the static field matching
 * its poolType, so other code reaches it through those fields. Other has no field, and with two
 * pools of one type the last to wake stays registered. An object counts as free once it is
 * inactive, so users give one back by deactivating it.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectPool : MonoBehaviour {
    public enum PoolType {
        Fire,
        Smoke,
        AudioPlayer,
        Other,
        NPCText,
        SellerText,
        Fish,
        SoulPoint,
    }

    public static ObjectPool firePool;
    public static ObjectPool smokePool;
    public static ObjectPool audioPlayerPool;
    public static ObjectPool npcTextPool;
    public static ObjectPool sellerTextPool;
    public static ObjectPool fishPool;
    public static ObjectPool soulPointPool;

    public PoolType poolType;
    public GameObject objectPrefab;
    /// <summary>
    /// get indexes objects[0] at once, so it needs NoOfObjects of at least 1.
    /// </summary>
    public int NoOfObjects = 100;
    List<GameObject> objects;

    private int objectCount;

    private void Awake() {
        if (poolType == PoolType.Fire)
            firePool = this;
        else if (poolType == PoolType.Smoke)
            smokePool = this;
        else if (poolType == PoolType.AudioPlayer)
            audioPlayerPool = this;
        else if (poolType == PoolType.NPCText)
            npcTextPool = this;
        else if (poolType == PoolType.SellerText)
            sellerTextPool = this;
        else if (poolType == PoolType.Fish)
            fishPool = this;
        else if (poolType == PoolType.SoulPoint)
            soulPointPool = this;
        
        objects = new List<GameObject>();

        for (int i = 0; i < NoOfObjects; i++) {
            GameObject ob = Instantiate(objectPrefab, Vector3.zero, Quaternion.identity);
            ob.transform.SetParent(transform);
            objects.Add(ob);
            ob.SetActive(false);
            // Text objects get a fixed 5x scale; soul points have bornInSea cleared here and again
            // on every get.
            if (poolType == PoolType.NPCText || poolType == PoolType.SellerText) {
                ob.transform.localScale = new Vector3(5, 5, 1);
            }
            else if (poolType == PoolType.SoulPoint) {
                ob.GetComponent<SoulPoint>().bornInSea = false;
            }
        }

        objectCount = 0;
    }

    public GameObject get(Vector3 position) {
        return getObject(position);
    }

    private GameObject getObject(Vector3 position) {
        bool newGenerated = false;

        // A slot whose object was destroyed is refilled with a fresh instance, which is handed out
        // at once without scanning further.
        if (objects[objectCount] == null) {
            GameObject newObject = Instantiate(objectPrefab, Vector3.zero, Quaternion.identity);
            newObject.transform.parent = transform;
            objects[objectCount] = newObject;
            if (poolType == PoolType.NPCText || poolType == PoolType.SellerText) {
                newObject.transform.localScale = new Vector3(5, 5, 1);
            }
            newGenerated = true;
        }

        // The loop advances the cursor past active objects, and the object is taken after it.
        int iterNum = 0;
        // If all NoOfObjects are active, the scan stops after one full lap and the object under
        // the cursor is handed out even though it is active, moving it to the new position.
        while (!newGenerated && objects[objectCount].activeSelf) {
            objectCount++;
            if (objectCount >= NoOfObjects)
                objectCount = 0;

            iterNum++;
            if (iterNum >= NoOfObjects)
                break;
        }
        GameObject returnObject = objects[objectCount];

        returnObject.transform.position = position;
        returnObject.SetActive(true);
        if (poolType == PoolType.SoulPoint) {
            returnObject.GetComponent<SoulPoint>().bornInSea = false;
        }

        // The cursor moves past the handed-out slot and wraps to 0, so the next get starts its
        // scan at the following object.
        objectCount++;
        if (objectCount >= NoOfObjects)
            objectCount = 0;

        return returnObject;
    }
}

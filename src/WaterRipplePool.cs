using UnityEngine;

/// <summary>
/// Hands out water ripples from a round-robin ObjectPool of objectPrefab copies. The pool object
/// is built on the first request in each scene: a scene change destroys it, and the next request
/// builds a new one.
/// </summary>
public static class WaterRipplePool {

    /// <summary>
    /// Must be set before the first get(); Game loads it from Resources.
    /// </summary>
    public static GameObject objectPrefab;

    static ObjectPool pool;

    /// <summary>
    /// An active ripple moved to position.
    /// </summary>
    public static GameObject get(Vector3 position) {
        if (pool == null) {
            GameObject holder = new GameObject("WaterRipplePool");
            // Kept inactive until the pool is configured, because ObjectPool fills itself in Awake.
            holder.SetActive(false);
            pool = holder.AddComponent<ObjectPool>();
            pool.poolType = ObjectPool.PoolType.Other;
            pool.objectPrefab = objectPrefab;
            holder.SetActive(true);
        }
        return pool.get(position);
    }
}

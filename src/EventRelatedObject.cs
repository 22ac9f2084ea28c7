using UnityEngine;

/// <summary>
/// Marks an object that belongs to a sea event. While kill is set, every such object removes
/// itself; the death screen clears the flag once the restarted scene is running.
/// </summary>
public class EventRelatedObject : MonoBehaviour {

    public static bool kill = false;

    void Update() {
        if (kill)
            Destroy(gameObject);
    }
}

using UnityEngine;

/// <summary>
/// Overlay used when filming trailers; the debug key T shows and hides it through instance.
/// </summary>
public class TrailerAlpha : MonoBehaviour {

    public static TrailerAlpha instance;

    void Awake() {
        instance = this;
    }
}

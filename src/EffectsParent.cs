using UnityEngine;

/// <summary>
/// Holds the sea effects that surround the camera: the wave sprites (under waves, filled by
/// WaveScript.createWaves), the clouds, and the stretched waves shown instead of the normal ones
/// during the dragon ride. The sea is endless: every frame each wave and cloud that has fallen more
/// than half a field behind the camera moves a whole field ahead, so the pattern repeats every
/// FieldSize units and nothing visibly jumps. Jumping fish are parented here as well.
/// </summary>
public class EffectsParent : MonoBehaviour {

    public static EffectsParent instance;

    public GameObject waves;
    public GameObject clouds;
    public GameObject waveStretched;

    /// <summary>
    /// Side of the square kept filled around the camera; wider than the view at the largest
    /// normal zoom.
    /// </summary>
    public const float FieldSize = 80f;

    void Awake() {
        instance = this;
    }

    void Update() {
        UpdateEffects();
    }

    /// <summary>
    /// Brings every wave and cloud within half a field of the camera at once. Runs every frame,
    /// and is called directly right after a teleport so the new place has its sea that same frame.
    /// </summary>
    public void UpdateEffects() {
        Vector3 centre = Camera.main.transform.position;
        wrapAround(waves.transform, centre);
        wrapAround(clouds.transform, centre);
    }

    static void wrapAround(Transform parent, Vector3 centre) {
        foreach (Transform child in parent) {
            Vector3 p = child.position;
            p.x -= FieldSize * Mathf.Round((p.x - centre.x) / FieldSize);
            p.y -= FieldSize * Mathf.Round((p.y - centre.y) / FieldSize);
            child.position = p;
        }
    }
}

using UnityEngine;

/// <summary>
/// Scatters the wave sprites of the sea: copies of the Wave prefab spread at random over the field
/// that EffectsParent keeps around the camera.
/// </summary>
public static class WaveScript {

    /// <summary>
    /// The Wave prefab; Game loads it from Resources.
    /// </summary>
    public static GameObject wave;

    const int WaveCount = 100;

    /// <summary>
    /// Fills EffectsParent.instance.waves around the camera. Each wave keeps the prefab's depth.
    /// </summary>
    public static void createWaves() {
        Transform parent = EffectsParent.instance.waves.transform;
        Vector3 centre = Camera.main.transform.position;
        float half = EffectsParent.FieldSize / 2f;
        for (int i = 0; i < WaveCount; i++) {
            GameObject w = Object.Instantiate(wave, parent);
            w.transform.position = new Vector3(centre.x + Random.Range(-half, half), centre.y + Random.Range(-half, half), w.transform.position.z);
        }
    }
}

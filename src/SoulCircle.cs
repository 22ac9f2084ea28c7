using UnityEngine;

/// <summary>
/// The circle a soul gathers its points in (a child of SoulNPC, also used by SoulIsland). Its alpha
/// is written by its owner and shown on its sprites every frame.
/// </summary>
public class SoulCircle : MonoBehaviour {

    /// <summary>
    /// 0 to 1. A soul's circle stays fully visible until the soul fades away with it.
    /// </summary>
    public float alpha = 1f;

    public TintScript[] tints;

    void Update() {
        for (int i = 0; i < tints.Length; i++) {
            tints[i].selfColor = new Color(tints[i].selfColor.r, tints[i].selfColor.g, tints[i].selfColor.b, alpha);
        }
    }
}

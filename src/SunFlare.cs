/*
 * Lays out the flare sprites once at Start: entries in the middle of the tints array become
 * larger, brighter RGB-split sprites, and the rest grow and shift outward with their index.
 */
using UnityEngine;

public class SunFlare : MonoBehaviour {
	public TintScript[] tints;

	void Start () {
		Reset();
	}

	void Reset() {
		for (int i = 0; i < tints.Length; i++) {
			if (middleSection(i)) {
				SpriteEffect.make(Effect.RGBSplit, tints[i].gameObject, false, true, BoatScript.instance.transform);
				tints[i].selfColor = new Color (tints[i].selfColor.r, tints[i].selfColor.g, tints[i].selfColor.b, 0.4f);
				tints[i].transform.localScale = Vector3.one * 2 * Random.Range(1.6f, 2.4f);
				tints[i].transform.localPosition += new Vector3(2.5f, 2.5f, 0) * Random.Range(0.9f, 1.1f);
			}

			else {
				tints[i].selfColor = new Color (tints[i].selfColor.r, tints[i].selfColor.g, tints[i].selfColor.b, 0.2f);
				tints[i].transform.localScale = Vector3.one * 2 * Random.Range(1.6f, 2.4f) * (i + 1) / (tints.Length + 1);
				tints[i].transform.localPosition += new Vector3(5, 5, 0) * (i + 1) / (tints.Length + 1);
			}
		}
	}

	bool middleSection(int i) {
		// The bounds are strict: with 10 tints only index 5 qualifies (4 < i < 6); with 5 tints
		// none does.
		return i < tints.Length * 0.6f && i > tints.Length * 0.4f;
	}
}

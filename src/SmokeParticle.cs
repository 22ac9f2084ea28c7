/*
 * A smoke puff that reuses itself through activation. Each OnEnable picks a random drift of up to
 * 2 units per axis, a lifetime of 2.4 to 3.6, and zero alpha. Update fades alpha in over the first
 * quarter, holds it, fades out over the last quarter, then deactivates the object. The drift
 * shrinks each frame while wind is added on top.
 */
using UnityEngine;

public class SmokeParticle : MonoBehaviour {

    private Vector3 offset;
    private const float OffsetConst = 2;
    private TintScript tint;
    private float period;
    private float timer;

    void Awake() {
        tint = GetComponent<TintScript>();
    }

    void OnEnable() {
        offset = new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f)) * OffsetConst;
        tint.selfColor = new Color(tint.selfColor.r, tint.selfColor.g, tint.selfColor.b, 0);
        GetComponent<SpriteRenderer>().color = tint.selfColor;

        period = 3 * Random.Range(0.8f, 1.2f);
        timer = 0;
    }

	// Update is called once per frame
	void Update () {
	    timer += Game.dt;

	    if (timer < period*0.25f) {
	        tint.selfColor = new Color(tint.selfColor.r, tint.selfColor.g, tint.selfColor.b, timer/(period*0.25f));
	    } else if (timer < period*0.75f) {
            tint.selfColor = new Color(tint.selfColor.r, tint.selfColor.g, tint.selfColor.b, 1);
	    } else if (timer < period*1) {
	        tint.selfColor = new Color(tint.selfColor.r, tint.selfColor.g, tint.selfColor.b, (period - timer) / (period*0.25f));
	    }
        else {
	        gameObject.SetActive(false);
	    }

	    float length = Geometry.lengthOfVector3(offset);

	    // The drift loses one unit of length per unit of Game.dt, so a drift of length 2 stops
	    // after 2 units of dt. A remainder shorter than one frame's dt is zeroed.
	    if (length > Game.dt) {
	        length -= Game.dt;
	        offset = Geometry.normalizeVector3(offset, length);
            transform.position += offset*Game.dt;
	    }
	    else if (length > 0) {
	        offset = Vector3.zero;
	    }

        transform.position += Game.instance.windVector * Game.dt;

	}
}

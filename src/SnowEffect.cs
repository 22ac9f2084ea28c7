/*
 * Loops a snowflake. Each cycle of about 2.5, varied 10% per flake and randomly phased, resets it
 * to its start position with a new spin. The RGB grows as walkRatio*2, and alpha rises to a peak
 * at mid-cycle, then falls. With randomMovement set, every 0.25 there is a 40% chance of a new
 * random drift.
 */
using UnityEngine;

public class SnowEffect : MonoBehaviour {

    public float randomMovement;

	private float timer;
    private float driftTimer;

	private Vector3 direction;
	private Vector3 startPos;
	private TintScript tint;

	private float period = 2.5f;
    private float driftPeriod = 0.25f;

	// Use this for initialization
	void Start () {
		startPos = transform.position;
        direction = Vector3.zero;
		timer = Random.value*period;
		tint = GetComponent<TintScript>();

		transform.eulerAngles += Vector3.forward* Random.value * 360;

		period *= Random.Range(0.9f, 1.1f);
	}
	
	// Update is called once per frame
	void Update () {
		timer += Game.dt;
		

        if (randomMovement != 0)
        {
            driftTimer += Game.dt;
            if (driftTimer >= driftPeriod)
            {
                driftTimer -= driftPeriod;
                if (Random.value < 0.4f)
                {
                    direction = Geometry.createVector3(Random.value * 360, Random.value * randomMovement);
                }
            }
        }

		if (timer >= period) {
			timer -= period;
			transform.position = startPos;
			transform.eulerAngles += Vector3.forward* Random.value * 360;
		}

	    if (randomMovement != 0) {
	        transform.position += Game.dt * direction;
	    }

		float walkRatio = timer / period;

		// For example, timer at 75% of period gives fadeRatio 1.5, which mirrors to 0.5.
		float fadeRatio = timer/(period*0.5f);
		if (fadeRatio > 1) {
			fadeRatio = 2 - fadeRatio;
		}

		tint.selfColor = new Color(walkRatio*2, walkRatio*2, walkRatio*2, fadeRatio);
	}
}

/*
 * Animates a pooled ripple that grows from zero to maxScale over period seconds while its tint
 * alpha fades from maxAlpha to zero, then deactivates itself. create takes an object from
 * WaterRipplePool and resets its timing state, and Update advances it by Game.dt.
 */
using UnityEngine;

public class WaterRipple : MonoBehaviour {
    public static GameObject waterRipple;

    public float maxAlpha;
    public float maxScale;
    public float speed;

    public TintScript tint;

    public int numberOfRipples;
    public int counter = 1;
    public float timer;
    public float period;

	// Use this for initialization
	void Start () {
        tint = GetComponent<TintScript>();
	}

    // Update is called once per frame
	void Update () {
        if (timer <= period)
        {
            // With numberOfRipples 3, single extra ripples spawn once timer/period passes 1/3 and
            // 2/3, and 3/3 is never passed before the period ends, giving three ripples in total.
            if (1f*counter / numberOfRipples < timer / period)
            {
                counter++;

                create(transform.position, 1, maxAlpha, speed, maxScale);
            }

            float r = maxScale * (timer / period);
            if (transform.parent != null && transform.parent.lossyScale.x > 0) {
                // Dividing by the parent's x scale keeps the world size at r.
                r /= transform.parent.lossyScale.x;
                transform.localScale = new Vector3(r, r, transform.localScale.z);
            }
            else {
                transform.localScale = new Vector3(r, r, transform.localScale.z); 
            }
            tint.selfColor = new Color(tint.selfColor.r, tint.selfColor.g, tint.selfColor.b, maxAlpha * (1 - timer/period));
            timer += Game.dt;
        }
        else
        {
            gameObject.SetActive(false);
        }
	}

    public static WaterRipple create(Vector3 position, int NumberOfRipples = 1, float MaxAlpha = 1f, float Speed = 10f, float MaxScale = 10)
    {
        WaterRipple returned = WaterRipplePool.get(position).GetComponent<WaterRipple>();
        returned.GetComponent<TintScript>().selfColor = Color.black;

        returned.transform.localScale = Vector3.zero;
        returned.transform.position = position;

        returned.maxAlpha = Mathf.Min(1f, MaxAlpha);
        returned.maxScale = MaxScale;
        returned.numberOfRipples = NumberOfRipples;

        returned.speed = Speed;
        // Speed 10 with MaxScale 10 gives a one-second period.
        returned.period = MaxScale / Speed;
        returned.timer = 0;
        returned.counter = 1;

        return returned;
    }
}

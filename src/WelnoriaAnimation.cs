using UnityEngine;

public class WelnoriaAnimation : MonoBehaviour {
	public Sprite[] sprites;
	public bool loop = true;
	int frame;
	SpriteRenderer spriteRenderer;
	WelnoriaAnimation welnoriaAnimation;
	public float period = 0.2f;
	public bool slightlyDifferentPeriod = true;
	float time;

	public bool randomSprite;
	public bool useRealTime;

	// Use this for initialization
	void Start () {
		spriteRenderer = GetComponent<SpriteRenderer>();
		// Finds the first WelnoriaAnimation on the object. Its period is scaled by ±20% before the
		// random start below uses it.
		welnoriaAnimation = GetComponent<WelnoriaAnimation>();
		if (slightlyDifferentPeriod) {
			welnoriaAnimation.period *= Random.Range(0.8f, 1.2f);
		}
		spriteRenderer.sprite = sprites[0];

		if (randomSprite) {
			time += period * Random.Range(0, sprites.Length);
		}
	}
	
	// Update is called once per frame
	void Update () {

		if (useRealTime) {
			// Real time is absolute, so resetTime has no effect and all such instances stay in
			// step.
			time = Time.realtimeSinceStartup;
		}

		else {
			time += Game.dt;
		}

		// A non-looping animation plays once and then holds the last frame.
		if (loop || time < period * sprites.Length) {

			// With period 0.2, 4 sprites and time 0.5: 0.5 % 0.8 / 0.2 = 2.5, which gives frame 2.
			frame = Mathf.FloorToInt(time % (period * sprites.Length) / period);

			// A negative time gives a negative remainder in C#. This check skips that frame.
			if (frame >= 0 && frame < sprites.Length) {
				spriteRenderer.sprite = sprites [frame];
			}
		} 

		else {
			spriteRenderer.sprite = sprites [sprites.Length - 1];
		}
		
	}

	public void resetTime() {
		time = 0;
	}
}

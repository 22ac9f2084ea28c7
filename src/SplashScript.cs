/*
 * Animates a splash sprite by hopping among four frames at a fixed or random period, dimming its
 * alpha on part of an eight-tick cycle. With dieAfterLifeSeconds it also lives seven seconds: it
 * fades, grows and drifts along boatSplashAngle, then deactivates itself so Reset can reuse it.
 */
using UnityEngine;

public class SplashScript : MonoBehaviour {
	public SpriteRenderer sprite;
	public Sprite s1, s2, s3, s4;
	public float maxAlpha = 1f;

	float timerCounter;
	int counter;
	int currentSprite;

	public float period;
	public bool randomPeriod;

	public bool dieAfterLifeSeconds;
	float lifeSeconds = Life;
	const float Life = 7f;
	Vector3 scale;
	public float boatSplashAngle;

	void Awake() {
		if(dieAfterLifeSeconds) scale = transform.localScale;
	}

	void Start() {
		timerCounter = 0f;
		// Integer Range excludes the top, so the starting frame is 1 to 4.
		currentSprite = UnityEngine.Random.Range(1, 5);
		pickRandomSprite();
		if(randomPeriod) {
			period = UnityEngine.Random.Range(0.15f, 0.2f);
			// A random period and starting counter keep neighbouring splashes from flickering in
			// step.
			counter = UnityEngine.Random.Range(0, 9);
		}
		else {
			counter = 0;
		}
	}

	void Update() {
		timerCounter += Game.dt;
		if(timerCounter >= period) {
			timerCounter = 0f;
			pickRandomSprite();
			counter++;
			// Ticks 4 to 7 each pick an alpha of 20–60% of maxAlpha, tick 8 restores maxAlpha and
			// wraps to 0, and ticks 1 to 3 keep whatever alpha was last set.
			if(counter >= 8) {
				counter = 0;
				sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, maxAlpha);
			}
			else if(counter >= 4) {
				sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, UnityEngine.Random.Range(0.2f, 0.6f) * maxAlpha);
			}
		}

		if(dieAfterLifeSeconds) {
			lifeSeconds -= Game.dt;
			// This multiplies the current alpha every frame, so the fade compounds: no change
			// while six or more seconds remain, then stronger fading as lifeSeconds drops.
			sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, sprite.color.a * Mathf.Clamp(lifeSeconds / 6f, 0f, 1f));
			if(lifeSeconds < 3.5f) {
				// Scale grows linearly from 1× at 3.5 seconds left to 4× at zero.
				transform.localScale = scale * (1f + 3f * (3.5f - lifeSeconds) / 3.5f);
			}
			if(lifeSeconds < Life - 0.7f) {
				// Drift starts 0.7 seconds into life, stepping by Game.dt × 0.2 along
				// boatSplashAngle each frame.
				transform.position += Geometry.createVector3(boatSplashAngle, Game.dt * 0.2f);
			}
			if(lifeSeconds <= 0f) gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Switches to one of the three other frames with equal odds, so a frame never shows twice in a
	/// row; Range(1, 4) yields 1, 2 or 3.
	/// </summary>
	void pickRandomSprite() {
		if(currentSprite == 1) {
			float f = UnityEngine.Random.Range(1, 4);
			if(f == 1) {
				sprite.sprite = s2;
				currentSprite = 2;
			}
			else if(f == 2) {
				sprite.sprite = s3;
				currentSprite = 3;
			}
			else {
				sprite.sprite = s4;
				currentSprite = 4;
			}
		}
		else if(currentSprite == 2) {
			float f = UnityEngine.Random.Range(1, 4);
			if(f == 1) {
				sprite.sprite = s1;
				currentSprite = 1;
			}
			else if(f == 2) {
				sprite.sprite = s3;
				currentSprite = 3;
			}
			else {
				sprite.sprite = s4;
				currentSprite = 4;
			}
		}
		else if(currentSprite == 3) {
			float f = UnityEngine.Random.Range(1, 4);
			if(f == 1) {
				sprite.sprite = s2;
				currentSprite = 2;
			}
			else if(f == 2) {
				sprite.sprite = s1;
				currentSprite = 1;
			}
			else {
				sprite.sprite = s4;
				currentSprite = 4;
			}
		}
		else {
			float f = UnityEngine.Random.Range(1, 4);
			if(f == 1) {
				sprite.sprite = s2;
				currentSprite = 2;
			}
			else if(f == 2) {
				sprite.sprite = s3;
				currentSprite = 3;
			}
			else {
				sprite.sprite = s1;
				currentSprite = 1;
			}
		}
	}

	/// <summary>
	/// Restores the full life, the full alpha and the scale that Awake saved.
	/// </summary>
	public void Reset() {
		lifeSeconds = Life;
		// 7/6 clamps to 1, so alpha returns to maxAlpha.
		sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, Mathf.Clamp(lifeSeconds / 6f, 0f, 1f) * maxAlpha);
		transform.localScale = scale;
	}
}

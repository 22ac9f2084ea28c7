/*
 * Fades one pooled rain sprite: each enable resets it to a random faint black tint, a random size
 * and 0–3 quarter turns, and it deactivates itself once alpha reaches 0.
 */
using UnityEngine;

public class StormRain : MonoBehaviour {
	SpriteRenderer spriteRenderer;
	TintScript tint;

	float alphaMultiplier;
	float alpha;


	void OnEnable() {
		spriteRenderer = GetComponent<SpriteRenderer>();
		tint = GetComponent<TintScript>();

		alpha = 1;
		alphaMultiplier = Random.Range(0.2f, 0.6f);
		spriteRenderer.color = tint.selfColor = new Color (0, 0, 0, alpha * alphaMultiplier);
		transform.localScale = Vector3.one * Random.Range(0.8f, 1.4f);
		transform.eulerAngles = Vector3.forward * (90 * Random.Range(0, 4));
	}


	void Update () {
		// Loses 2 alpha per second, so a drop lives 0.5 seconds of game time.
		alpha -= Game.dt * 2;

		if (alpha <= 0) {
			gameObject.SetActive(false);
		}

		else {
			tint.selfColor = new Color (0, 0, 0, alpha * alphaMultiplier);
		}
	}
}

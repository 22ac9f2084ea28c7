/*
 * Animates a rock rising in a dream: Init resets it to half size and invisible, then Update grows
 * it and fades it in while shaking the screen, and holds it at full size. Sparkle children jitter
 * around their home positions with random alpha every frame, using the lists Init builds.
 */
using System.Collections.Generic;
using UnityEngine;

public class DreamRock : MonoBehaviour {

	public TintScript[] tints;

	const float minScale = 0.5f, maxScale = 1f;
	
	public enum State {
		BeingBorn, Waiting
	}
	public State state;

	public Transform sparklesParent;
	List<SpriteRenderer> sparkles;
	List<Vector3> sparklePositions;

	float splashTimer;

	public void Init() {
		foreach(TintScript tint in tints) {
			tint.inWater = true;
			tint.selfColor = new Color(tint.selfColor.r, tint.selfColor.g, tint.selfColor.b, 0);
			tint.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
		}
		state = State.BeingBorn;
		transform.localScale = new Vector3(minScale, minScale, 1);

		sparkles = new List<SpriteRenderer>();
		sparklePositions = new List<Vector3>();
		foreach(Transform sparkle in sparklesParent) {
			sparkles.Add(sparkle.GetComponent<SpriteRenderer>());
			// Home positions are stored so jitter stays within 0.1 units of them instead of
			// accumulating.
			sparklePositions.Add(sparkle.localPosition);
		}

		for(int i = 0; i < sparkles.Count; i++) {
			sparkles[i].color = new Color(1, 1, 1, Random.value);
		}
	}
	
	void Update () {
		switch(state) {
		case State.BeingBorn:
			CameraScript.AddScreenShake(0.05f, 0.2f);
			// Grows 0.3 per second, so 0.5 to 1 takes about 1.7 seconds; alpha maps scale 0.5–1 to
			// 0–1.
			transform.localScale += new Vector3(1, 1, 0) * Game.dt * 0.3f;
			foreach(TintScript tint in tints) {
				tint.selfColor = new Color(tint.selfColor.r, tint.selfColor.g, tint.selfColor.b, (transform.localScale.x - minScale)/(minScale));
			}
			if(transform.localScale.x >= maxScale) {
				state = State.Waiting;
				foreach(TintScript tint in tints) {
					tint.inWater = false;
					tint.selfColor = new Color(tint.selfColor.r, tint.selfColor.g, tint.selfColor.b, 1);
				}
				transform.localScale = new Vector3(maxScale, maxScale, maxScale);
			}
			break;

		case State.Waiting:
			break;
		}
		for(int i = 0; i < sparkles.Count; i++) {
			sparkles[i].transform.localPosition = sparklePositions[i] + Geometry.createVector3(Random.value * 360, Random.value * 0.1f);
			sparkles[i].color = new Color(1, 1, 1, Random.value);
		}
	}
}

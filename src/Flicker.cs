/*
 * Randomly flickers the attached tint: every period seconds, or every frame when period is 0, it
 * rolls against chance and sets alpha to a random value between minAlpha and maxAlpha.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using Random=UnityEngine.Random;

public class Flicker : MonoBehaviour {
	public float minAlpha, maxAlpha = 1f;
	public float chance = 1f;
	public float period;
	float timer;
	TintScript tint;

	// Use this for initialization
	void Start() {
		tint = GetComponent<TintScript>();
	}
	
	// Update is called once per frame
	void Update() {
		if (period == 0 || timer > period) {
			timer = 0f;
			if (chance >= Random.value) {
				tint.selfColor = new Color(tint.selfColor.r, tint.selfColor.g, tint.selfColor.b, Random.Range(minAlpha, maxAlpha));
			}
		} else {
			timer += Game.dt;
		}

	}
}

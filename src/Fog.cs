using UnityEngine;
using System;
using UnityEngine.UI;
using Random=UnityEngine.Random;

public class Fog : MonoBehaviour {
	const float eraseSpeed = 0.6f, maxAlpha = 1f, minAlpha = 0.3f;
	TintScript tint;

	// Use this for initialization
	void Start() {
		tint = GetComponent<TintScript>();
        tint.selfColor = new Color(tint.selfColor.r, tint.selfColor.g, tint.selfColor.b, 1f);
        
        // random z positions, needd to get rid of shaking in cases when two sprites stands one on another
        transform.position += new Vector3(0, 0, Random.value - 0.5f);
	}
	
	// Update is called once per frame
	void Update() {
		bool fadeOut = false;
		Vector3 pos = transform.position;

		for (int i = 0, l = Game.instance.players.Length; i < l; i++) {
			if (Game.instance.players[i] != null && Game.instance.players[i].gameObject.activeSelf) {
				Vector3 pPos = Game.instance.players[i].transform.position; 
				// Fades while any active player is inside a box 2.5 units wide and 1.5 units high.
				// It uses dtPure, so the fade does not follow the game time scale.
				if (Mathf.Abs(pPos.x - pos.x) < 2.5f && Mathf.Abs(pPos.y - pos.y) < 1.5f) {
					fadeOut = true;
					break;
				}
			}
		}

		if ((fadeOut && tint.selfColor.a > minAlpha)) {
			tint.selfColor = new Color(tint.selfColor.r, tint.selfColor.g, tint.selfColor.b, tint.selfColor.a - eraseSpeed*Game.dtPure);
		} else if (tint.selfColor.a > maxAlpha) {
			tint.selfColor = new Color(tint.selfColor.r, tint.selfColor.g, tint.selfColor.b, maxAlpha);
		} else if (tint.selfColor.a < maxAlpha) {
			tint.selfColor = new Color(tint.selfColor.r, tint.selfColor.g, tint.selfColor.b, tint.selfColor.a + eraseSpeed*Game.dtPure);
		}
	}
}

/*
 * A footprint whose alpha falls linearly from its starting value to zero over 5 units of Game.dt,
 * after which the object deactivates.
 */
using UnityEngine;

public class SnowStep : MonoBehaviour {

	private float alpha;
	private TintScript tint;
	private float timer;
	private const float period = 5f;

	void Start () {
		tint = GetComponent<TintScript>();
		alpha = tint.selfColor.a;
	}
	
	// Update is called once per frame
	void Update () {
		timer += Game.dt;
		if (timer >= period) {
			gameObject.SetActive(false);
		}
		else {
			tint.selfColor = new Color(tint.selfColor.r, tint.selfColor.g, tint.selfColor.b, alpha*(period - timer)/period);
		}
	}
}

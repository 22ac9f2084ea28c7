/*
 * When a Player-tagged collider enters this trigger, it hands that collider to the devil as if it
 * had entered the devil's own trigger. It then destroys itself, so this fires once.
 */
using UnityEngine;

public class DemoDevilEnable : MonoBehaviour {
	public DevilNPC devil;

	void OnTriggerEnter2D (Collider2D other){
		if (other.CompareTag("Player")) {
			devil.ForceOnTriggerEnter2D(other);
			Destroy(gameObject);
		}
	}
}

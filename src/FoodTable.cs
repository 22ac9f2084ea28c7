/*
 * Lets players eat at a table: the interacting player eats every frame while interacting, and the
 * tutorial hint shows while that player's hunger is below the tutorial level.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using Random=UnityEngine.Random;

public class FoodTable : MonoBehaviour {
	Interact interact;

	// Use this for initialization
	void Start() {
		interact = GetComponent<Interact>();
	}

	// Update is called once per frame
	void Update() {
		if (interact.player != null) {
			interact.tutorialOn = interact.player.resourceManager.hunger < ResourceManager.InteractTutorialLevel;
		}

		if (interact.ing) {
			interact.player.eat();
		}
	}

	void OnTriggerStay2D(Collider2D other) {
		if (other.CompareTag("Player")) {
			PlayerScript player = other.GetComponent<PlayerScript>();
			// Another player holding interact inside the trigger can also eat, if the Interact
			// allows it, without taking over the current interaction.
			if (interact.player != player && player.pressingInteract() && interact.playerAble(player)) {
				player.eat();
			}
		}
	}
}

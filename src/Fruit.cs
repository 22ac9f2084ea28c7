/*
 * Gives a fruit three states, all run from Update: floating with a red water ripple about every
 * two seconds, being carried toward a spot on the boat after the player touches it, and being food
 * the player eats on interaction. It registers once with the nearest IslandContainer on itself or
 * an ancestor, and create also registers it with any container passed in.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Fruit : MonoBehaviour {
	public List<Sprite> fruitSprites;
	SpriteRenderer sprite;
	public static GameObject prefab;
	public bool isFood = false;
	public bool isPickedUp = false;
	Vector3 randomPosWhenDead;
	float turningSpeed;
	float angle = 0f;
	Interact interact;

	public IslandContainer islandContainer;

	public const float deadZ = -0.05f;
	float rippleTime = 0f;

	bool awaken = false;

	public bool dontCreateRipples = false;

	/// <summary>
	/// Lets other code run registration before Unity calls Awake; the awaken flag stops a second
	/// addFruit.
	/// </summary>
	public void ForceAwake () {
		if (!awaken) Awake();
	}

	// Use this for initialization
	void Awake () {
		if (!awaken) {
			Transform parent = this.transform;
			// Walks up from this object to the first transform with an IslandContainer; with none
			// found, parent ends null and nothing registers.
			while (parent != null) {
				if (parent.GetComponent<IslandContainer>() != null) break;
				parent = parent.parent;
			}
			
			if (parent != null) {
				parent.GetComponent<IslandContainer>().addFruit(this);
			}
			
			awaken = true;
		}
	}

	void Start() {
		sprite = GetComponent<SpriteRenderer>();
		interact = GetComponent<Interact>();

		sprite.sprite = fruitSprites[Random.Range(0, fruitSprites.Count)];
		// Yields 250 to 500, doubled again when Update adds to angle.
		turningSpeed = Random.Range(500f, 1000f)/2;

		transform.eulerAngles += Vector3.forward * Random.value * 360;
	}
	
	// Update is called once per frame
	void Update () {
		interact.tutorialOn = isFood;

		if (isFood) {
			if (interact.ed && !interact.player.eating) {
				interact.player.eatFruit(this);
			}
		} else if (isPickedUp) {
			angle += turningSpeed * 2 * Game.dt;
			// The target is rebuilt every frame from the boat's food place plus the offset picked
			// at pickup, so the fruit follows a moving boat.
			Vector3 dir = randomPosWhenDead + BoatScript.instance.foodPlace() - transform.position;
			transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, deadZ);
			
			if (Geometry.lengthOfVector3(dir) > 0.2f) {
				// Moves three times dt of the remaining distance, so it slows near the target: at
				// distance 1 with dt 0.02 it moves 0.06.
				transform.position += dir * 3 * Game.dt;
			} else {
				isFood = true;
				transform.position = new Vector3(transform.position.x, transform.position.y, deadZ);
			}

			transform.rotation = Quaternion.identity;
			transform.Rotate(0, 0, angle);
		} else if (Game.timeSpeed != 0 && (rippleTime += Game.dtPure) > 2.0) {
			rippleTime = 0;

			if (!dontCreateRipples)
				WaterRipple.create(transform.position, 1, 1.0f, 10.0f, 10.0f).GetComponent<TintScript>().selfColor = Game.color02Red;
		}
	}
	
	public static Fruit create(Vector3 pos, IslandContainer islandContainer = null)
	{
		GameObject go = Instantiate(prefab, pos, Quaternion.identity);
		Fruit fruit = go.GetComponent<Fruit>();
		fruit.name = "Fruit";
		
		// The integer Range gives a scale of 5, 6 or 7; the next line puts z back to 1.
		fruit.transform.localScale = Random.Range(5, 8) * new Vector3(1, 1, 1);
		fruit.transform.localScale = new Vector3(go.transform.localScale.x, go.transform.localScale.y, 1);
		
		fruit.angle = Random.Range(0f, 360f);
		fruit.transform.Rotate(0, 0, fruit.angle);

		if (islandContainer != null) {
			islandContainer.addFruit(fruit);
		}

		return fruit;
	}
	
	void OnTriggerEnter2D(Collider2D other) {
		if (other.CompareTag("Player") && !isPickedUp) {
			PlayerScript player = other.GetComponent<PlayerScript>();
			// Hunger of 30 or less eats at once; otherwise the fruit is carried only when a boat
			// exists.
			if (player.resourceManager.hunger <= 30) {
				player.eatFruit(this);
			} else if (BoatScript.instance != null) {
				WelnoriaAudioSource.PlayInstance(AudioResources.instance.pickUpFood);
				isPickedUp = true;
				transform.parent = BoatScript.instance.transform;
				randomPosWhenDead = BoatScript.randomFoodPosOffset();
			}

			player = null;
		}
	}
}

/*
 * Scripts a dragon that flies in to the boat, lands and turns to match it, waits for the player to
 * talk to its NPC, then flies away and destroys itself. Update runs a four-state machine in which
 * each state times itself with timer, which is reset on every transition. While landed the dragon
 * is parented to the boat so it moves with it, and it is unparented before flying off. The
 * collider is enabled only between landing and departure.
 */
using UnityEngine;

public class DragonLandOnBoat : MonoBehaviour {

	public enum State {
		FlyingOn, Landing, Talking, FlyingOff
	}

	public State state;
	Animator animator;
	Vector3 pos0, pos1;
	float timer;
	public NPC npc;
	Interact interact;
	bool interacted;
	public float angleWhenLanded, angleHeadWhenTalked;

	Collider2D coll;

	void Start () 
	{
		animator = GetComponent<Animator>();
		// Starts 25 units to the left of the boat; pos0 keeps this as the start of the approach.
		transform.position = new Vector3(BoatScript.position.x, BoatScript.position.y, -3) + Vector3.left * 25;
		pos0 = transform.position;
		timer = 0;
		interact = npc.GetComponent<Interact>();
		interacted = false;
		coll = GetComponent<Collider2D>();
		coll.enabled = false;

		// Any time speed of 1 or more is capped to 1 for the scene.
		if (Game.timeSpeed >= 1) {
			Game.timeSpeed = 1;
		}
	}
	
	void Update ()
	{
		animator.speed = Game.timeSpeed;

		switch(state) {
		case State.FlyingOn:
			timer += Game.dt;
			// The landing target is recomputed each frame because the boat keeps moving: 2 units
			// from the boat along its angle.
			pos1 = new Vector3(BoatScript.position.x, BoatScript.position.y, -1.3f) + Geometry.createVector3(BoatScript.angle, 2f); 
			if(timer >= 5) {
				transform.position = pos1;
				transform.parent = BoatScript.instance.transform;
				angleWhenLanded = 0;
				state = State.Landing;
				timer = 0;
				coll.enabled = true;
			}
			else {
				transform.position = pos0 + (pos1 - pos0) * Easing.SineEaseOut(timer, 0, 1, 5);
				transform.eulerAngles = Vector3.forward * Geometry.angleOfVector3(pos1 - pos0);
			}
			break;

		case State.Landing:
			// Zero marks "not yet captured", so the remaining turn is read once on the first
			// Landing frame and then spread evenly over 3 seconds.
			if (angleWhenLanded == 0) {
				angleWhenLanded = Geometry.differenceOfAnglesNegative(0, transform.localEulerAngles.z);
			}
			timer += Game.dt;
			if(timer >= 3) {
				state = State.Talking;
				interact.enabled = true;
				timer = 0;
				transform.localEulerAngles = Vector3.zero;
				BoatScript.OutlineMaxScale = BoatScript.OutlineMaxScaleNormally;
			}
			else {
				transform.localEulerAngles += Vector3.forward * angleWhenLanded * Game.dt / 3;
				if(timer < 0.5f) {
					// Boat outline pulses: over 0.5 s it eases up by 4 from normal, then over 2.5
					// s eases from 5.1 down by 4 to 1.1.
					BoatScript.OutlineMaxScale = Easing.SineEaseOut(timer, BoatScript.OutlineMaxScaleNormally, 4, 0.5f);
				}
				else if(timer < 3f) {
					BoatScript.OutlineMaxScale = Easing.SineEaseOut(timer - 0.5f, 5.1f, -4, 2.5f);
				}
			}
			break;

		case State.Talking:
			// After the talk ends and the NPC is idle, the head turns back by the captured angle
			// over 2 seconds before the dragon leaves.
			if(interacted && npc.talkState == NPC.TalkState.Idle) {
				interact.enabled = false;
				timer += Game.dt;
				if(timer >= 2) {
					animator.Play("dragonOnBoatFlyOff");
					state = State.FlyingOff;
					timer = 0;
					pos0 = transform.position;
					transform.parent = null;
					// Flies off 50 units along its current heading, easing in over 5 seconds.
					pos1 = transform.position + Geometry.createVector3(transform.eulerAngles.z, 50);
					pos1.z = -3;
					npc.transform.localEulerAngles = Vector3.zero;
					coll.enabled = false;
				}
				else {
					npc.transform.localEulerAngles -= Vector3.forward * Game.dt * angleHeadWhenTalked / 2;
				}
			}
			else {
				interact.enabled = true;
			}
			if(!interacted && interact.ed) {
				interacted = true;
				npc.looksAtPlayer = false;
				angleHeadWhenTalked = Geometry.differenceOfAnglesNegative(npc.transform.localEulerAngles.z, 0);
			}
			break;

		case State.FlyingOff:
			timer += Game.dt;
			if(timer >= 5) {
				Destroy(this.gameObject);
			}
			else {
				transform.position = pos0 + (pos1 - pos0) * Easing.SineEaseIn(timer, 0, 1, 5);
				transform.eulerAngles = Vector3.forward * Geometry.angleOfVector3(pos1 - pos0);
			}
			break;
		}
	}

	void PlayWingSound() {
		WelnoriaAudioSource.PlayInstance(AudioResources.instance.wingFlap, AudioType.Effect, transform, 1, Random.Range(0.4f, 0.5f) * Mathf.Sqrt(animator.speed), 0);
	}
	
	void PlayLandSound() {
		WelnoriaAudioSource.PlayInstance(AudioResources.instance.dragonLandOnBoat, AudioType.Effect, transform, 1, 1, 0);
	}
}

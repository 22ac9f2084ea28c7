/*
 * Makes a red dragon swoop at the boat in repeated passes. It waits out waitBeforeBegin, then
 * flies toward the boat, breathes fire when close, spawns pooled fire objects at the closest point
 * and flies on past. Once 50 units away, ResetPos places it on roughly the opposite side for the
 * next pass, and destroys it after the sixth pass or when magicChaseAwayTrouble is positive.
 */
using System.Collections.Generic;
using UnityEngine;

public class DragonRed : MonoBehaviour {

	public enum State {
		NotAttacking, Attacking, Attacked
	}

	int attackCount;

	Animator animator;
	State state;
	
	const float MaxDist = 50;
	const float MinDist = 4;
	const float MaxSpeed = 30;
	const float MinSpeed = 10;

	float angle;

	List<GameObject> fires;
	List<Vector3> fireVectors;

	public Transform fireLocation;
	public GameObject fireBreath;
	public float waitBeforeBegin;

	void Start () {
		animator = GetComponent<Animator>();
		// -1 on both makes the first ResetPos call count pass 0 and pick a fully random angle.
		attackCount = -1;
		angle = -1;
		ResetPos();
		animator.speed = 0;
	}

	void Update () {
		if(waitBeforeBegin > 0) {
			waitBeforeBegin -= Game.dt;
		}
		else {
			float distance = Geometry.lengthOfVector3(BoatScript.position - transform.position);
			float speed = MinSpeed;
			switch(state) {

			case State.NotAttacking:
				speed = getSpeed(distance);
				transform.eulerAngles = Vector3.forward * Geometry.angleOfVector3(BoatScript.position - transform.position);
				// This state moves along fireLocation's angle rather than the dragon's own.
				transform.position += Geometry.createVector3(fireLocation.eulerAngles.z, speed * Game.dt);
				if(!fireBreath.activeSelf && distance <= 8) {
					fireBreath.SetActive(true);
					fireBreath.GetComponent<WelnoriaAnimation>().resetTime();
					GetComponent<WelnoriaAudioSource>().Play();
				}
				if(distance <= MinDist) {
					state = State.Attacking;
					fires = new List<GameObject>();
					fireVectors = new List<Vector3>();
					// Spawns 2 to 5 fires, each drifting at 1–4 units per second within 20 degrees
					// of the dragon's heading.
					int fireCount = Random.Range(2, 6);
					for(int i = 0; i < fireCount; i++) {
						GameObject fire = ObjectPool.firePool.get(fireLocation.position + Vector3.forward * 2);
						fires.Add(fire);
						fire.GetComponent<Collider2D>().enabled = true;
						fireVectors.Add(Geometry.createVector3(transform.eulerAngles.z + Random.Range(-20f, 20), Random.Range(1f, 4)));
					}
				}
				break;

			case State.Attacking:
				// Speed stays at MinSpeed while passing through the boat's 4-unit radius.
				transform.position += Geometry.createVector3(transform.eulerAngles.z, speed * Game.dt);
				for(int i = 0; i < fires.Count; i++) {
					fires[i].transform.position += fireVectors[i] * Game.dt;
				}
				if(distance > MinDist) {
					state = State.Attacked;
					fireBreath.SetActive(false);
				}
				break;
			
			case State.Attacked:
				speed = getSpeed(distance);
				transform.position += Geometry.createVector3(transform.eulerAngles.z, speed * Game.dt);
				if(distance > MaxDist) {
					ResetPos();
				}
				break;
			}
			// Wing animation scales with the square root of relative speed, e.g. 30/10 gives about
			// 1.73×.
			animator.speed = Game.timeSpeed * Mathf.Sqrt(speed/MinSpeed);
		}
	}

	void ResetPos() {

		attackCount++;
		if(attackCount > 5 || Game.magicChaseAwayTrouble > 0) {
			Destroy(this.gameObject);
			return;
		}

		if(angle == -1) {
			angle = Random.value * 360;
		}
		else {
			// Each later pass starts on the opposite side, varied by up to 35 degrees.
			angle = (180 + angle + Random.Range(-35f, 35f)) % 360;
		}
		transform.position = BoatScript.position + Geometry.createVector3(angle, MaxDist) + transform.position.z * Vector3.forward;
		transform.eulerAngles = Vector3.forward * Geometry.angleOfVector3(BoatScript.position - transform.position);
		state = State.NotAttacking;
	}
	
	float getSpeed(float distance) {
		// Eases from 30 at distance 50 down to 10 at distance 4; any NaN or infinite result falls
		// back to MaxSpeed.
		float speed = Easing.CircEaseOut(MaxDist - distance, MaxSpeed, -20, MaxDist - MinDist);
		if(float.IsNaN(speed) || float.IsInfinity(speed)) {
			speed = MaxSpeed;
		}
		return speed;
	}

	void PlayWingSound() {
		WelnoriaAudioSource.PlayInstance(AudioResources.instance.wingFlap, AudioType.Effect, transform, 1, Random.Range(0.4f, 0.5f) * Mathf.Sqrt(animator.speed), 0);
	}
}

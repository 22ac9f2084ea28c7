/*
 * Flies a shared flock of bird sprites on one static countdown: after each reset the birds gather
 * near a point 30 units from the camera, fly straight at full opacity, then go invisible until the
 * next reset. The countdown drops once per raised frameControl flag, and a due reset waits for a
 * tick when the distance check has not found a bird near the camera.
 */
using UnityEngine;
using System;

public class Bird : MonoBehaviour {
	TintScript tint;

	//Values
	float speed;

	static float XMax = 32, YMax = 18;
	static Vector3 birdStartLocation;
	/// <summary>
	/// The counter starts at 2, so the first reset comes soon after start; MaxFlyTime is the share
	/// of the 50-unit countdown spent flying.
	/// </summary>
	static float birdAngle, birdResetCounter = 2, MaxFlyTime = 20;
	const float MaxCounter = 50;
	public static bool frameControl ;
	public static bool thereAreBirds = true;
	static bool shouldResetBirds;

	void Start () {
		tint = GetComponent<TintScript>();
		speed = UnityEngine.Random.Range(4.0f, 5.0f);
		transform.position = new Vector3(UnityEngine.Random.Range(-XMax, XMax), UnityEngine.Random.Range(-YMax, YMax), transform.position.z);
		transform.position += Vector3.forward*UnityEngine.Random.Range(-0.1f, 0.1f);
		transform.Rotate(Vector3.forward*UnityEngine.Random.Range(150.0f, 210.0f));
	}
	void Update () {
		// Example: just after a reset the counter is 50, so birds are held at the start point
		// until it falls below 49.9, fly from there down to 30, and are hidden below 30.
		if(birdResetCounter >= MaxCounter-0.1f){
			transform.eulerAngles = new Vector3(0, 0, birdAngle+UnityEngine.Random.Range(-10.0f, 10.0f));
			transform.position = birdStartLocation + new Vector3(UnityEngine.Random.Range(-0.1f, 0.1f), UnityEngine.Random.Range(-0.1f, 0.1f), UnityEngine.Random.Range(-0.1f, 0.1f));
		}
		else if(birdResetCounter >= MaxCounter-MaxFlyTime){
			transform.position += Geometry.createVector3(transform.eulerAngles.z, speed*Game.dt);
			tint.selfColor = new Color(tint.selfColor.r, tint.selfColor.g, tint.selfColor.b, 1.0f);
		}
		else {
			tint.selfColor = new Color(tint.selfColor.r, tint.selfColor.g, tint.selfColor.b, 0.0f);
		}
		if(thereAreBirds && shouldResetBirds){
			// A bird within 30 units of the camera clears the flag, and later birds then skip this
			// check, so that bird holds back the reset.
			shouldResetBirds = Geometry.lengthOfVector3(transform.position-Camera.main.transform.position) >= 30;
		}
		if(frameControl){
			// Clearing the shared flag means only the first bird to see it lowers the counter, so
			// the timer moves once per raised flag, not once per bird.
			frameControl = false;
			birdResetCounter -= Game.dt;
			if(birdResetCounter <= 0 && thereAreBirds){
				if(shouldResetBirds){
					resetBirds();
					shouldResetBirds = false;
				}
				else{
					// An expired tick with the flag down only raises it; the reset happens on a
					// later tick if no distance check has cleared it.
					shouldResetBirds = true;
				}
			}
		}
	}

	static void resetBirds(){
		birdResetCounter = MaxCounter;
		birdAngle = IslandsControl.AngleToClosestIsland(15);
		// The start point is on the side opposite birdAngle, the heading that Update gives the
		// birds.
		birdStartLocation = Camera.main.transform.position + Vector3.forward*5.0f + Geometry.createVector3(birdAngle+180.0f, 30);
	}
}

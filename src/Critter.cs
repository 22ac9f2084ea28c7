/*
 * Makes a sprite wander around the point where it spawned. Start records that anchor and can
 * randomise the sprite's scale, rotation and tint. Every movePeriod (±10%), Update picks a random
 * point within moveRadius of the anchor and glides toward it, slowing as the leg runs out. It may
 * then pause, showing the idle animation instead of the move animation. If lookingInMoveDir is
 * set, rotateSlowly turns the sprite toward the heading at a capped rate.
 */
using UnityEngine;
using UnityEngine.UI;

public class Critter : MonoBehaviour {
	public bool lookingInMoveDir=true;
	public bool moving=true;
	public bool randomRotation;
	private float randRotCounter;
	private float moveTime;
	public float moveRadius=1;
	public float movePeriod=1;
	public float Speed=3;
	private Vector3 firstPos;
	private Vector3 direction;
	public bool constantSpeed;
	public bool sometimesStop;
	private bool stopped;
	public float stopPeriod=1;
	private float stopTime;
	public float rotateSpeed=1;
	public WelnoriaAnimation animationIdle;
	public WelnoriaAnimation animationMove;
	public bool randomSize;
	public Clr[] randomColors;
	// Use this for initialization
	void Start () {
		// Every wander target is drawn around this anchor, not around the current position.
		firstPos = transform.position;
		if (randomSize) {
			transform.localScale *= Random.Range (0.75f, 1.25f);
			transform.Rotate (Vector3.forward * Random.Range (0f, 360f));
		}
		if (randomColors.Length > 0) {
			// Integer Random.Range excludes its upper bound, so any index of randomColors can be
			// picked.
			GetComponent<TintScript> ().selfColor = Colorr.read ( randomColors [Random.Range (0, randomColors.Length)]);
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (randomRotation) {
			// The counter drains at 100 per second. When it runs out, a new value from 0 to 360
			// both refills it and sets a one-frame turn of value*dt degrees. For example, a refill
			// of 200 means about 2 s until the next turn.
			randRotCounter -= 100*Game.dt;
			if (randRotCounter<=0){
				randRotCounter = Random.Range (0f,360f);
				transform.Rotate (Vector3.forward*randRotCounter*Game.dt);
			}
		}
		if (moving){
			if (stopped){
				stopTime-=Game.dt;
				if (stopTime<=0){
					stopped=false;
				}
				if (animationIdle != null) {
					animationIdle.enabled = true;
				}
				if (animationMove != null) {
					animationMove.enabled = false;
				}
			}else{
				if (animationIdle != null) {
					animationIdle.enabled = false;
				}
				if (animationMove != null) {
					animationMove.enabled = true;
				}
				if (moveTime<=0){
					moveTime = movePeriod*Random.Range (0.9f,1.1f);
					// The target is the anchor plus a vector at a random angle, with a length from
					// 0 to moveRadius.
					Vector3 newPos = firstPos + Geometry.createVector3(Random.value*360,Random.Range (0,moveRadius));
					direction = Geometry.normalizeVector3(newPos-transform.position,1);
					if (lookingInMoveDir){
						rotateSlowly();
					}
					if (sometimesStop){
						// The stop is decided after the new direction is set, so after a 60% pause
						// the critter carries on along that same leg.
						stopped = Random.value<0.6f;
						stopTime = stopPeriod*Random.Range (0.9f,1.1f);
					}
				}else{
					moveTime -= Game.dt;
					// With constantSpeed on, the critter moves at a fixed half of Speed. Otherwise
					// moveTime/movePeriod falls from about 1 to 0, so each leg starts fast and
					// eases out. For example, with Speed 3 it starts near 3 units/s and is at 1.5
					// halfway through.
					transform.position += direction * Speed * (constantSpeed?0.5f:moveTime/movePeriod) * Game.dt;
				}
			}
		}
		if (lookingInMoveDir){
			rotateSlowly();
		}
	}

	void rotateSlowly(){
		// This is the signed angle from the current z rotation to the heading.
		float dif = Geometry.differenceOfAnglesNegative(Geometry.angleOfVector3(direction),transform.eulerAngles.z);
		// Within one frame's maximum turn (360*rotateSpeed degrees per second) it snaps exactly to
		// the heading. Otherwise it steps by that amount toward the sign of dif. For example,
		// rotateSpeed 1 and dt 0.02 give 7.2 degrees per frame.
		if (Mathf.Abs(dif)<=Game.dt*360*rotateSpeed){
			transform.eulerAngles = Vector3.forward * Geometry.angleOfVector3(direction);
		}else{
			transform.eulerAngles = Vector3.forward * (transform.eulerAngles.z + (dif==0? 0:dif/Mathf.Abs(dif))*Game.dt*360*rotateSpeed);
		}
	}
}

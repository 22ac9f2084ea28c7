/*
 * Moves a player who uses the ladder between two points over 0.6 seconds, holding the body still
 * on each physics step. Both points are stored in the ladder's local space, so the path follows
 * the boat if it moves.
 */
using UnityEngine;
public class LadderScript : MonoBehaviour {
	public bool climbingUp;

	Interact interact;
	BoatScript boat;
	Vector3 lastPos;
	public OnIslandScript onIslandScript;

	Vector3 beginPos;
	Vector3 goalPos;
	float timer;
	const float period = 0.6f;

	void Start () {
		interact = GetComponent<Interact>();
		boat = transform.parent.GetComponent<BoatScript>();
	}

	void FixedUpdate () {
		interact.tutorialOn = boat==null || !boat.stopped;
		if (interact.player!=null){
			if (interact.player.climbingLadder==this && interact.capturePlayer){
				timer += Game.dtPhysics;
				// At the end, the player is placed on the goal point and released from capture.
				if (timer>=period){
					interact.player.body.velocity = new Vector2(0, 0);
					interact.player.body.angularVelocity = 0;
					interact.player.body.position = (Vector2)transform.TransformPoint(goalPos);
					interact.capturePlayer = false;
					interact.player.climbingLadder = null;
				} else {
					interact.player.body.velocity = new Vector2(0, 0);
					interact.player.body.angularVelocity = 0;
					interact.player.body.position = (Vector2)transform.TransformPoint(beginPos + Easing.Linear(timer,0,1,period)*(goalPos-beginPos));
				}
			} else if (interact.ed){
				// A climb may start only when the player is off any island or, with an island
				// script, also when the player is already among its boat's players.
				if ((onIslandScript==null && interact.player.onIsland==0) || (onIslandScript!=null && (interact.player.onIsland==0 || onIslandScript.playersOnBoat.Contains(interact.player)))){
					interact.capturePlayer = true;
					interact.player.climbingLadder = this;

					// The climb is upward when the player is not on the boat, or, with an island
					// script, when its boat holds no players. The goal is then placed on the
					// opposite side (z = −1), 0.8 units out along the ladder's angle plus 90°.
					if ((onIslandScript==null && interact.player.onBoat==0) || (onIslandScript!=null && onIslandScript.playersOnBoat.Count==0)){
						climbingUp = true;
					} else {
						climbingUp = false;
					}

					beginPos = transform.InverseTransformPoint(interact.player.transform.position);
					float z = 1f;
					if (climbingUp){
						z = -1f;
					}
					goalPos = transform.InverseTransformPoint(transform.position+z*Geometry.createVector3(transform.eulerAngles.z+90, .8f));
					timer = 0;
				}
			}
			
			lastPos = transform.position;
		}
	}
}

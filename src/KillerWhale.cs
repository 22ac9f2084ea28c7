/*
 * Drives a hostile whale that chases the nearest living swimmer, or the boat plus a wandering
 * offset, through a repeating four-second cycle. In the third quarter of each cycle it surfaces
 * and throws splashes, and only then can its triggers kill a swimmer. Its lifetime runs down with
 * time, a nearby island, Game.magicChaseAwayTrouble or fish-catching hits; at zero the chase force
 * reverses, and the whale is destroyed once it is far away.
 */
using System.Collections.Generic;

using UnityEngine;

public class KillerWhale : MonoBehaviour {
	public float maxSpeed = 10f;
	float movePeriod = 4f;
	public float lifeTime;
	public float rotateSpeed = 1f;

	Rigidbody2D body;
	float moveTimer;
	TintScript tint;
	Vector3 offset;

	public TintScript[] splashes;
	float maxDistance;
	float hitTimer;

	WelnoriaAudioSource welnoriaAudioSource;

	void Start () {
		hitTimer = 0;
		body = GetComponent<Rigidbody2D>();
		tint = GetComponent<TintScript>();
		offset = Vector3.zero;
		// Random.Range with ints excludes 25, so the lifetime is 4 × 10–24, that is 40 to 96
		// seconds.
		lifeTime = movePeriod*Random.Range(10, 25);
		for (int i = 0; i < splashes.Length; i++){
			splashes[i].selfColor = new Color(1,1,1,0);
			// Splashes are unparented so they stay where they were dropped while the whale moves
			// on; destroy removes them explicitly.
			splashes[i].transform.parent = null;
		}
		// Despawn distance: how far the whale spawned from the main camera, plus 10.
		maxDistance = Geometry.lengthOfVector3(transform.position-Camera.main.transform.position)+10;
	}

	void FixedUpdate () {
		if (BoatScript.instance!=null){
			Vector3 playerPosition = BoatScript.position + offset;

			{
				bool swimmerFound = false;

				// The first swimmer found replaces the boat target outright; later ones replace it
				// only if they are closer.
				for (int i = 0; i < Game.instance.players.Length; i++){
					if (Game.instance.players[i]!=null){
						if (Game.instance.players[i].swimming && !Game.instance.players[i].isDead){
							if (swimmerFound){
								if (Geometry.lengthOfVector3(playerPosition-transform.position) > Geometry.lengthOfVector3(Game.instance.players[i].transform.position-transform.position)){
									playerPosition = Game.instance.players[i].transform.position;
								}
							} else {
								playerPosition = Game.instance.players[i].transform.position;
							}
							swimmerFound = true;
						}
					}
				}
			}

			if (Game.magicChaseAwayTrouble>0){
				lifeTime = 0;
			}
			if (IslandsControl.LengthOfClosestIsland(transform.position) < 25){
				lifeTime = 0;
			}


			lifeTime -= Game.dtPhysics;

			moveTimer += Game.dtPhysics;
			if (moveTimer>=movePeriod){
				moveTimer -= movePeriod;
				offset = Geometry.createVector3(Random.value*360,  Random.value);
			}

			float dist = Geometry.lengthOfVector3(playerPosition-transform.position);


			// Thrust is applied in the second half of the cycle, or at any time when the whale is
			// more than 4 units away, so near the target it coasts through the first half. With
			// maxSpeed 10 and a 0.02 step, the push is 200.
			if (moveTimer>movePeriod/2f || dist>4){

				Vector2 force = Geometry.normalizeVector2((Vector2)(playerPosition + offset - transform.position), 1000*maxSpeed*Game.dtPhysics); 

				if (lifeTime<=0){
					body.AddForce(-force);
				} else {
					body.AddForce(force);
				}

			}

			// With the 4-second period, the whale is surfaced only while moveTimer is in (2, 3].
			tint.inWater = !(moveTimer>movePeriod/2f && moveTimer<=movePeriod*3f/4f);
			

			if (!tint.inWater){
				TintScript splash = splashes[Random.Range(0,splashes.Length)];
				splash.selfColor = new Color(1,1,1,1);
				splash.transform.position = transform.position+ Geometry.createVector3(Random.Range(0f,360f), 0.2f);
			}
			
			if (Geometry.lengthOfVector2(body.velocity)>maxSpeed*Game.timeSpeed){
				body.velocity = Geometry.normalizeVector2(body.velocity, maxSpeed*Game.timeSpeed);
			}

			// Turning needs at least 10% of the speed cap, so the heading is not chased while the
			// body is nearly still.
			if (Geometry.lengthOfVector2(body.velocity)>maxSpeed*Game.timeSpeed*0.1f){
				rotateSlowly();
			}

			for (int i = 0; i < splashes.Length; i++){
				if (splashes[i].selfColor.a>0){
					// Splashes fade at 0.5 alpha per second, so a fresh splash vanishes in about 2
					// seconds.
					splashes[i].selfColor = new Color(1,1,1,splashes[i].selfColor.a-0.5f*Game.dtPhysics);
				}
			}

			if (lifeTime <= 0 && Geometry.lengthOfVector3(playerPosition-transform.position)>maxDistance){
				destroy();
			}

			if (hitTimer>0){
				hitTimer -= Game.dtPhysics;
				if (hitTimer<=0){
					tint.selfColor = Color.white;
				} else {
					tint.selfColor = Color.red;
				}
			}
		}
	}

	void rotateSlowly () {
		Vector3 targetDirection = body.velocity;
		float angleDifference = Geometry.differenceOfAnglesNegative(Geometry.angleOfVector3(targetDirection), transform.eulerAngles.z);
		// Turns at most 360 × rotateSpeed degrees per second, for example 7.2° per 0.02 step at
		// speed 1, and snaps to the heading when the gap fits within one step.
		if (Mathf.Abs(angleDifference)<=Game.dtPhysics*360*rotateSpeed){
			transform.eulerAngles = Vector3.forward * Geometry.angleOfVector3(targetDirection);
		} else {
			transform.eulerAngles = Vector3.forward * (transform.eulerAngles.z+((angleDifference==0)?0:angleDifference/Mathf.Abs(angleDifference)*Game.dtPhysics*360*rotateSpeed));
		}
	}

	void OnTriggerEnter2D (Collider2D other){
		OnTrigger(other);
	}

	void OnTriggerStay2D (Collider2D other){
		OnTrigger(other);
	}

	public void OnTrigger (Collider2D other){
		if (other.CompareTag("Player")){
			PlayerScript p = other.GetComponent<PlayerScript>();
			// A kill needs a living swimmer and a surfaced whale; analytics are sent before die is
			// called.
			if (!p.isDead && p.swimming && !tint.inWater){
				
				WelnoriaAnalytics.CustomEvent("playerDeath", 
					new Dictionary<string, object>{
						{"causeOfDeath", "eatenByKillerWhale"}, 
						{"saveSlot", GameState.saveSlot},
						{"time", Game.time},
						{"fullBoatMode", Game.fullBoatMode},
						{"noOfPlayers", Game.noOfPlayers}
					});
				
				if (Game.fullBoatMode){
					WelnoriaAnalytics.GameAnalyticsEvent("playerDeathCoop", Game.time);
					WelnoriaAnalytics.GameAnalyticsEvent("playerDeathCoop:eatenByKillerWhale", Game.time);
				} else {
					WelnoriaAnalytics.GameAnalyticsEvent("playerDeath", Game.time);
					WelnoriaAnalytics.GameAnalyticsEvent("playerDeath:eatenByKillerWhale", Game.time);
				}

				p.die(DeadReason.KillerWhale);
			}
			p = null;
		} else if (other.name=="fishCatchingCollisionBox"){
			getHit();
		}
	}

	void destroy () {
		for(int i = 0; i < splashes.Length; i++){
			Destroy(splashes[i].gameObject);
		}
		Destroy(gameObject);
	}

	public void getHit(){
		if (hitTimer<=0){
			lifeTime -= 2;
			hitTimer = 0.25f;
		}
	}

	void OnCollisionEnter2D (Collision2D other){
		if (other.gameObject.GetComponent<BoatScript>()!=null){
			// A new hit sound starts only when the previous instance is missing or inactive, so
			// sounds do not stack.
			if (welnoriaAudioSource == null || !welnoriaAudioSource.gameObject.activeSelf){
				welnoriaAudioSource = WelnoriaAudioSource.PlayInstance(AudioResources.instance.boatHit, AudioType.Effect, transform, 0.6f, 1, 0);
			}
		}
	}
}

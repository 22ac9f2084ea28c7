/*
 * Runs a crow that visits the boat repeatedly through a three-state machine. SelectTarget picks
 * food, the water bucket or a spot on the boat, and starts FlyingIn. Arrival switches to OnBoat,
 * where the crow waits, eats or drinks until a nearby player or a missing target sends it into
 * FlyOff. When the FlyingOff timer ends, the crow destroys itself if its landings are used up, or
 * picks a new target. Every frame it also pulses the body and wing scales to look like flapping,
 * and turns to face its direction of motion.
 */
using UnityEngine;

public class Crow : MonoBehaviour {
	public Transform body;
	public Transform wing;
	private Vector3 bodyScale;
	private Vector3 wingScale;
	private float timer;
	/// <summary>
	/// These are cycle lengths in seconds for the body pulse and the wing beat.
	/// </summary>
	private float period=1,flyPeriod=0.4f;
	private float stateTimer;
	private float statePeriod;
	private float flyTimer=0;
	private bool flying=false;
	private enum TargetIs {Food, Water, Nothing};
	private TargetIs targetIs;
	private Vector3 posOffset;
	private Transform target;
	public enum State {FlyingIn, OnBoat, FlyingOff};
	private State state;
	private Vector3 firstPos;
	private Vector3 oldPos;
	private const float FlySpeed = 5;
	public const float FlyZ = -2;
	private const float BoatZ = -0.5f;
	private float playerDistance;
	private const float PlayerDistance = 0.5f;
	private const float DrinkSpeed = 2;
	private int groundCount;
	/// <summary>
	/// Because this is static, every crow spawns within ±1 unit in x and y of the same point.
	/// </summary>
	public static Vector3 beginPos;
	private WelnoriaAudioSource drinkSound;

	// Use this for initialization
	void Start () {
		bodyScale = body.localScale;
		wingScale = wing.localScale;
		transform.position = beginPos + new Vector3(Random.Range(-1f,1f),Random.Range(-1f,1f),0);
		SelectTarget();
		oldPos = transform.position;
		// This counts landings left. Integer Random.Range excludes 5, so a crow lands 2 to 4
		// times. Flying off before landing does not use one up.
		groundCount = Random.Range (2,5);
		// Each crow gets its own scare distance, between 0.35 and 0.65.
		playerDistance = Random.Range (PlayerDistance-0.15f,PlayerDistance+0.15f);
	}
	
	// Update is called once per frame
	void Update () {
		switch (state) {
		case State.FlyingIn:
			flying = true;
			// If the target object has been destroyed, Unity's null check is true and the crow
			// leaves rather than flying to nothing.
			if (target==null){
				FlyOff();
			}else{
				stateTimer += Game.dt;
				if (stateTimer < statePeriod){
					// The crow eases from firstPos to target plus offset over statePeriod, with z
					// pinned to FlyZ while airborne.
					Vector3 fp = firstPos+(target.position+posOffset-firstPos)*Easing.SineEaseOut(stateTimer,0,1,statePeriod);
					transform.position = new Vector3(fp.x,fp.y,FlyZ);
				}else{
					state = State.OnBoat;
					stateTimer = 0;
					// The crow waits 0 to 3 s on the boat before acting on its target.
					statePeriod = Random.Range (0f,3f);
					groundCount--;
					WelnoriaAudioSource.PlayInstance(AudioResources.instance.crow,AudioType.Effect,transform,0.6f,Random.Range (0.8f,1),0);
				}
			}
			break;
		case State.OnBoat:
			flying = false;
			if (target==null){
				FlyOff();
			}else{
				Vector3 bt = target.position+posOffset;
				transform.position = new Vector3(bt.x,bt.y,BoatZ);
				// check hopped on player;
				bool hopped = false;
				// Any active player within playerDistance scares the crow off.
				for (int i=0;i<Game.instance.players.Length;i++){
					if (Game.instance.players[i]!=null && Game.instance.players[i].gameObject.activeSelf){
						if (Geometry.lengthOfVector3(Game.instance.players[i].transform.position-transform.position)<playerDistance){
							hopped = true;
							break;
						}
					}
				}
				if (hopped){
					FlyOff();
				}else{
					stateTimer += Game.dt;
					// Once the wait ends, food is destroyed and the crow leaves. Water is drained
					// each frame while ResourceManager.water stays above 20. A TargetIs.Nothing
					// crow just keeps sitting until it is scared off or its target disappears.
					if (stateTimer >= statePeriod){
						if (targetIs == TargetIs.Food){
							Destroy (target.gameObject);
							WelnoriaAudioSource.PlayInstance(AudioResources.instance.eatFood,AudioType.Effect,transform,1,Random.Range (1.2f,1.4f),0);
							FlyOff();
						}else if (targetIs == TargetIs.Water){
							if (ResourceManager.water <= 20){
								FlyOff();
							}else{
								// Drinking takes DrinkSpeed water per second from player 0's
								// resources, for example 0.04 per 0.02 s frame.
								Game.instance.players[0].resourceManager.add (ResourceType.water,-Game.dt*DrinkSpeed);
								// A new gulp is started only when the previous sound instance is
								// gone or inactive, so gulps do not stack.
								if (drinkSound == null || !drinkSound.gameObject.activeSelf){
									drinkSound = WelnoriaAudioSource.PlayInstance(AudioResources.instance.waterGulp,AudioType.Effect,transform,0.4f,Random.Range (1.1f,1.4f),0);
								}
								Game.instance.crow = this;
							}
						}
					}
				}
			}
			break;
		case State.FlyingOff:
			flying = true;
			// The crow flies straight ahead along its current facing at FlySpeed.
			Vector3 flyOffVec = transform.position + Geometry.createVector3(transform.eulerAngles.z,Game.dt*FlySpeed);
			transform.position = new Vector3(flyOffVec.x,flyOffVec.y,FlyZ);
			stateTimer += Game.dt;
			if (stateTimer >= statePeriod){
				// FlyOff gave the final departure 5 s and other departures 1 to 2 s.
				if (groundCount==0){
					Destroy (gameObject);
				}else{
					SelectTarget();
					WelnoriaAudioSource.PlayInstance(AudioResources.instance.crow,AudioType.Effect,transform,0.6f,Random.Range (0.8f,1),0);
				}
			}
			break;
		}
		// Do other stuff
		timer += Game.dt;
		if (timer>=period){
			timer = 0;
		}
		// The body's x scale pulses between 0.9 and 1.1 of its original width.
		body.localScale = new Vector3(bodyScale.x*(0.9f + 0.2f*GetAnimRatio(timer,period)),bodyScale.y,bodyScale.z);
		if (flying){
			flyTimer += Game.dt;
			if (flyTimer>=flyPeriod){
				flyTimer = 0;
			}
			// While flying, the wing's y scale swings between 1 and 2 times its original height.
			// When perched, it is reset.
			wing.localScale = new Vector3(wingScale.x,wingScale.y * (1 + 1*GetAnimRatio(flyTimer,flyPeriod)),wingScale.z);
		}else{
			wing.localScale = wingScale;
		}
		// The crow re-aims only when it moved more than half a frame of flight, so it keeps its
		// facing while perched or barely moving.
		if (Geometry.lengthOfVector3(transform.position-oldPos)>Game.dt*FlySpeed*0.5f){
			transform.eulerAngles = new Vector3(0,0,Geometry.angleOfVector3(transform.position-oldPos));
		}
		oldPos = transform.position;
	}

	static float GetAnimRatio(float timer, float period){
		// The ratio sine-eases from 0 up to 1 at mid-period, then mirrors back down to 0 at the
		// end of the period.
		return timer<period*0.5f ? Easing.SineEaseOut(timer,0,1,period*0.5f) : Easing.SineEaseOut(period-timer,0,1,period*0.5f);
	}

	void SelectTarget(){
		// Select targetIs
		target = null;
		// Food is chosen 70% of the time and water 30%. An empty food list or an inactive bucket
		// falls through to the boat itself.
		if (Random.value<0.7f){
			// food
			System.Collections.Generic.List<Transform> foods = BoatScript.instance.getFood();
			if (foods.Count>0){
				target = foods[Random.Range (0,foods.Count)];
				posOffset = new Vector3(0,0,0);
				targetIs = TargetIs.Food;
			}
		}else{
			// water
			if (BoatScript.instance.buckets[0].activeSelf){
				target = BoatScript.instance.buckets[0].transform;
				// The crow perches 0.4 units from the bucket at a random angle.
				posOffset = Geometry.createVector3(Random.Range (0f,360f),0.4f);
				targetIs = TargetIs.Water;
			}
		}
		if (target == null){
			target = BoatScript.instance.transform;
			// The crow perches somewhere within 0.5 units of the boat's origin.
			posOffset = Geometry.createVector3(Random.Range (0f,360f),Random.Range (0f,0.5f));
			targetIs = TargetIs.Nothing;
		}
		// Go to target
		state = State.FlyingIn;
		firstPos = transform.position;
		stateTimer = 0;
		// Flight time is distance divided by FlySpeed, so a 10-unit approach takes 2 s whatever
		// the distance.
		statePeriod = Geometry.lengthOfVector3(target.position+posOffset-firstPos)/FlySpeed;
	}

	void FlyOff(){
		state = State.FlyingOff;
		stateTimer = 0;
		if (groundCount==0){
			statePeriod = 5;
		}else{
			statePeriod = Random.Range (1f,2f);
		}
		// The heading is jittered by ±15 degrees, so the straight-line departure varies.
		transform.eulerAngles += new Vector3(0,0,Random.Range (-15f,15f));
		WelnoriaAudioSource.PlayInstance(AudioResources.instance.crow,AudioType.Effect,transform,1,Random.Range (1f,1.3f),0);
	}
}

/*
 * Runs a player-used fishing rod as a state machine. Interacting with it starts aiming, pressing
 * interact casts toward the aim marker and extends the rope, and the catch box at the rope's end
 * collects fish while fishing. Interacting again reels in, calls caught on every fish in the box
 * and, once the rope is back, hands them to the rod's parent through food. Each frame also redraws
 * the line from the rod tip to the rope end, and the rod drops back to Off when its player is
 * gone.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
using Random=UnityEngine.Random;

public class FishingRod : MonoBehaviour {
	public enum State {
		Off,
		Aiming,
		RopeOpening,
		Fishing,
		RopeClosing
	}
	public State state;
	public LineRenderer line;
	Vector3 fishingPos;
	Vector3 rodPos;
	bool thereIsFish;
	public float ropeLength;
	public float ropeSpeed = 0.5f;
	/// <summary>
	/// Cap shared by all rods; maxRopeLength is the per-cast length, the smaller of the cast
	/// distance and this cap.
	/// </summary>
	public static float MaxRopeLength = 6f;
	public float maxRopeLength;
	public float ropeRotation;
	//interact
	public FishCatchingCollisionBox fishCatchingCollisionBox;
	List<FishScript> fishesCaught;
	Interact interact;
	//for aiming
	public SpriteRenderer aim;
	/// <summary>
	/// The aim marker's alpha falls 0.1 per unit from the rod, down to 0.2, and its scale grows 0.1
	/// per unit from 0.3; at 5 units alpha is 0.5 and scale 0.8.
	/// </summary>
	static float AimMinAlpha = 0.2f, AimMaxAlpha = 1f, AimAlphaConst = 0.1f, AimMinScale = 0.3f, AimScaler = 0.1f;
	//controllers
	static int MouseChangeLocationMax = 10;
	int mouseChangeLocationCounter;
	Vector3 mouseLocationOld;
	static float ControllerSpeed = 10f;
	//sounds
	WelnoriaAudioSource audioSource;
	bool pullSoundMade;

	void Start() {
		interact = GetComponent<Interact>();
		fishesCaught = new List<FishScript>();
		mouseLocationOld = Vector3.zero;
		fishCatchingCollisionBox.GetComponent<Collider2D>().enabled = false;
		audioSource = GetComponent<WelnoriaAudioSource>();
	}


	void Update() {
		bool interacting = false;
		// From Off this starts aiming, and from Fishing it reels in; interacting skips the rest of
		// Update for this frame, so the Aiming branch does not also run.
		if (interact.ed && interact.player != null && !interact.player.isDead) {
			if (state == State.Off) {
				interact.capturePlayer = true;
				state = State.Aiming;
				aim.gameObject.SetActive(true);
				aim.transform.position = new Vector3(rodPos.x, rodPos.y, aim.transform.position.z) + Geometry.createVector3(transform.eulerAngles.z, -1f);
				aim.color = new Color(aim.color.r, aim.color.g, aim.color.b, 0f);
				mouseChangeLocationCounter = 0;
				interacting = true;
			} else if (state == State.Fishing) {
				state = State.RopeClosing;
				checkForFish();
				interacting = true;
				//sound
				audioSource.Play();
				pullSoundMade = false;
			}

		}

		// Losing the player mid-use resets the rod.
		if (state != State.Off && interact.player == null) {
			DisableRod();
		}

		if (!interacting) {
			rodPos = transform.position + Geometry.createVector3(transform.eulerAngles.z + 180f, 1.3f);
			if (state == State.Aiming && interact.player != null) {
				if (interact.player.controller == PlayerScript.Controller.Mouse) {
					aim.transform.position = new Vector3(MousePosition.x, MousePosition.y, aim.transform.position.z);
				} else if (interact.player.controller == PlayerScript.Controller.Keyboard || interact.player.controller == PlayerScript.Controller.Controller) {
					aim.transform.position += ControllerSpeed * interact.player.moveVector() * Game.dt;
				} else if (interact.player.controller == PlayerScript.Controller.Everything) {
					if (interact.player.moveVectorRaw() != Vector3.zero) {
						aim.transform.position += ControllerSpeed * interact.player.moveVector() * Game.dt;
						mouseChangeLocationCounter = 0;
					} else {
						// In Everything mode, move input resets the counter; after 10 separate
						// mouse-position changes with no move input, the marker follows the mouse.
						if (mouseChangeLocationCounter >= MouseChangeLocationMax) {
							aim.transform.position = new Vector3(MousePosition.x, MousePosition.y, aim.transform.position.z);
						} else {
							if (Input.mousePosition != mouseLocationOld) {
								mouseLocationOld = Input.mousePosition;
								mouseChangeLocationCounter += 1;
							}
						}
					}
				}

				float dist = Geometry.lengthOfVector2(new Vector3(aim.transform.position.x - rodPos.x, aim.transform.position.y - rodPos.y));
				aim.color = new Color(aim.color.r, aim.color.g, aim.color.b, Mathf.Max(AimMinAlpha, AimMaxAlpha - AimAlphaConst * dist));
				aim.transform.localScale = Vector3.one * (AimMinScale + AimScaler * dist);

				//cast
				if (interact.player.justPressedInteract()) {
					if (aim.color.a != 0) {
						//sound
						WelnoriaAudioSource.PlayInstance(AudioResources.instance.whip, AudioType.Effect, null, 0.7f, UnityEngine.Random.Range(0.8f, 1.2f));

						state = State.RopeOpening;
						aim.gameObject.SetActive(false);
						fishCatchingCollisionBox.GetComponent<Collider2D>().enabled = true;
						ropeRotation = 180f + Random.Range(15f, 45f);
						// The landing point scatters within the marker's scale around it, so a
						// farther, larger marker gives a less precise cast.
						fishingPos = aim.transform.position + Geometry.createVector3(Random.value * 360f, Random.Range(0f, aim.transform.localScale.x)) + Vector3.forward * 0.1f;
						fishingPos = new Vector3(fishingPos.x, fishingPos.y, 0.1f);
						float castDistance = Geometry.lengthOfVector3(fishingPos - rodPos);
						if (castDistance < MaxRopeLength) {
							maxRopeLength = castDistance;
						} else {
							maxRopeLength = MaxRopeLength;
						}
					}
				}
			} else if (state == State.RopeClosing) {
				interact.capturePlayer = false;
				// Reels in at ropeSpeed per second; with less than one step left, the rod shuts
				// off and the caught fish go to the rod's parent as food.
				if (ropeLength < ropeSpeed * Game.dt) {
					DisableRod();
					foreach (var fish in fishesCaught) {
						fish.food(transform.parent.gameObject);
					}
					fishesCaught.Clear();
				} else {
					// One splash when under 1 unit of rope remains, with volume 0.2 per caught
					// fish.
					if (ropeLength < 1 && !pullSoundMade) {
						pullSoundMade = true;
						if (fishesCaught.Count > 0) {
							WelnoriaAudioSource.PlayInstance(AudioResources.instance.splash, AudioType.Effect, null, 0.2f * fishesCaught.Count, UnityEngine.Random.Range(1.3f, 1.7f));
						}
					}
					ropeLength -= ropeSpeed * Game.dt;
				}

			} else if (state == State.RopeOpening) {
				if (!line.enabled) {
					line.enabled = true;
				}
				// Casting extends five times faster than reeling in; within one step of
				// maxRopeLength the rope snaps to it, catching is enabled and a ripple and splash
				// are made.
				if (ropeLength > maxRopeLength - ropeSpeed * 5 * Game.dt) {
					ropeLength = maxRopeLength;
					state = State.Fishing;
					fishCatchingCollisionBox.canCatch = true;

					WaterRipple.create(fishingPos + Vector3.forward * 1f, 4, 1f, 10, 10);

					WelnoriaAudioSource.PlayInstance(AudioResources.instance.splash, AudioType.Effect, null, 0.1f, UnityEngine.Random.Range(1.3f, 1.7f));
				} else {
					ropeLength += ropeSpeed * 5 * Game.dt;
				}
			} else if (state == State.Fishing) {
				if (interact.player != null) {
					if (interact.player.justPressedInteract()) {
						state = State.RopeClosing;
						checkForFish();
						//sound
						audioSource.Play();
						pullSoundMade = false;
					}
				}
			}
			// The line runs from the rod tip to a point ropeLength along the direction to the
			// target, and the catch box rides on that point.
			if (line.enabled) {
				line.SetPosition(0, new Vector3(rodPos.x, rodPos.y, 0.1f));
				//ограничения веревки
				if (Geometry.lengthOfVector3(fishingPos - rodPos) > MaxRopeLength) {
					fishingPos = Geometry.normalizeVector3(fishingPos - rodPos, MaxRopeLength) + rodPos;
					fishingPos = new Vector3(fishingPos.x, fishingPos.y, 0.1f);
					maxRopeLength = MaxRopeLength;
				}

				Vector3 ropeVector = Geometry.normalizeVector3(fishingPos - rodPos, ropeLength) + rodPos;
				ropeVector = new Vector3(ropeVector.x, ropeVector.y, 0.1f);
				// A NaN from normalizing leaves the previous end point in place.
				if (!float.IsNaN(ropeVector.x)) {
					line.SetPosition(1, ropeVector);
					fishCatchingCollisionBox.transform.position = ropeVector;
				}

				//change line color
				if (state == State.Fishing && fishCatchingCollisionBox.fishes.Count > 0) {
					if (Game.time % 0.1f < 0.05f) {
						line.material.color = Color.black;
					} else {
						line.material.color = Color.white;
					}
				} else {
					line.material.color = Color.black;
				}
			}
		}
	}
	void DisableRod() {
		ropeLength = 0;
		line.enabled = false;
		state = State.Off;
		fishCatchingCollisionBox.GetComponent<Collider2D>().enabled = false;
		//sound
		audioSource.audioSource.Pause();
	}
	/// <summary>
	/// Stops the box from catching more, then marks each fish now in it as caught, facing from the
	/// cast point toward the rod, and counts it; the achievement is requested every time the total
	/// is 50 or more.
	/// </summary>
	void checkForFish() {
		fishCatchingCollisionBox.canCatch = false;
		foreach (var fish in fishCatchingCollisionBox.fishes) {
			fishesCaught.Add(fish);
			fish.caught(fishCatchingCollisionBox.gameObject, Geometry.angleOfVector3(rodPos - fishingPos));
			GameState.numCaughtFish += 1;
			if (GameState.numCaughtFish >= 50) {
				Achievement.Get("fisherman").Achieve();
			}
		}
	}
}

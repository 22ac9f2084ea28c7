/*
 * Moves one fish sprite through its whole life. create places and configures a fish, Init resets
 * it and adds it to the shared allFishes list, and Update fades it in or out, steers it and moves
 * it along angle each frame. A free fish wanders in straight-then-turning cycles, swims away from
 * nearby swimming players and circles after aroundRod, while a fish with jumpOverBoat runs a
 * three-stage leap over the boat instead. caught pins it to the rod box and food hands it to the
 * boat, after which Update pulls it to the boat's food place, makes it interactable and bounces it
 * until a player eats it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using Random=UnityEngine.Random;

public class FishScript : MonoBehaviour {
	/// <summary>
	/// Shared across every fish and created lazily by the first Init; it holds the fish still
	/// swimming free, and caught or a finished fade-out removes them.
	/// </summary>
	public static List<FishScript> allFishes;
	public static GameObject _fish;
	public TintScript[] tints;
	public Sprite[] types0, types1, types2;
	public bool isDead;
	public bool isFood;
	public bool isStopped;
    public float angle;
    private float angleCaught;
    public float speed, turningSpeed;
    private bool isRight;
    public float periodWithoutTurning, periodWithTurning;
    private float timeCounter;
    private Interact interact;
    private bool fadingOut;
    public float stuckAroundRod;
    /// <summary>
    /// Seconds a fish circles after aroundRod; a stuckAroundRod at or above 1.4 times this means
    /// normal wandering.
    /// </summary>
    public const float stuckAroundRodPeriod = 5f;
    private float animTimer, animPeriod;
    private float jumpTimer;
    /// <summary>
    /// Length of one bounce while the fish lies as food; five bounces give 3 s in all.
    /// </summary>
    private const float jumpPeriod = 0.6f;
    private int jumpCount, numJump;
    private Vector3 posBeforeJump, jumpVec;
    private float angleBeforeJump, jumpAngle;

    public bool jumpOverBoat;
    private bool jumpedOverBoat;
    private float jumpOverBoatPeriod = 1f;
    private float jumpOverBoatTimer;
    private Vector3 jumpOverBoatFirstPos;
    private float jumpOverBoatOffset;
    private const float jumpOverBoatPlayerDistance = 0.5f;

    /// <summary>
    /// Depth the fish is held at while it is drawn to the boat's food place.
    /// </summary>
    public const float deadZ = -.55f;

	/// <summary>
	/// Called by create on every spawn, so each field set here replaces values left from an earlier
	/// life; jumpOverBoat must be set before this runs, since it decides list registration and the
	/// jump setup.
	/// </summary>
	public void Init() {
        // Drops any Interact left over from being food before.
        removeInteract();

		// Start fully transparent; Update raises alpha by Game.dt per frame, so the fade-in takes
		// about one second.
		foreach (var tint in tints) {
			tint.selfColor = new Color(tint.selfColor.r, tint.selfColor.g, tint.selfColor.b, 0f);
			tint.GetComponent<SpriteRenderer>().color = tint.selfColor;
		}

		ChangeTintInWater(true);

        // Starting at the period rather than 0 skips circling, but the fish still swims straight
        // until the counter reaches 1.4 × 5 = 7, about 2 s, before it starts wandering.
        stuckAroundRod = stuckAroundRodPeriod;
        animTimer = 0;
        animPeriod = Random.Range(0.3f, 0.5f);

        jumpTimer = 0;
        jumpCount = 0;
        numJump = 5;

        timeCounter = 0;
        isFood = false;
        isDead = false;
        isStopped = false;
        jumpedOverBoat = false;

        fadingOut = false;

        // Checked after the flags above are cleared, so a fish caught or eaten in an earlier life
        // is tracked again. A fish that jumps over the boat is never tracked in allFishes, so every
        // later removal also checks jumpOverBoat.
        if (!isDead && !isFood && !jumpOverBoat) {
			if (allFishes == null) {
				allFishes = new List<FishScript>();
			}
			allFishes.Add(this);
		}

        if (jumpOverBoat) {
            jumpOverBoatTimer = 0;
            // With the field at 1, the approach to the boat lasts between 0.8 and 1.2 s.
            jumpOverBoatPeriod *= Random.Range(0.8f, 1.2f);
            jumpOverBoatFirstPos = transform.position;
            // Sideways shift along the boat's rotation, used by jumpBoatOffset to spread jumps
            // along the boat.
            jumpOverBoatOffset = Random.Range(-5f, 5f);
            // Z 2 is the in-water depth that the landing also restores; the airborne stage uses
            // -2.
            transform.position = new Vector3(transform.position.x, transform.position.y, 2f);
        }
    }
    /// <summary>
    /// Fades first, then runs one of three behaviours picked by isDead and isFood: swimming, being
    /// pulled to the boat, or lying as food; the sprite rotation at the end is applied in all of
    /// them.
    /// </summary>
    void Update () {
        animTimer += Game.dt;
        // Only the first tint's alpha is read, and the result is written to all tints to keep them
        // in step.
        float alpha = tints[0].selfColor.a;
        if (!fadingOut) {
            if (alpha < 1) {
                foreach (var tint in tints) {
                    tint.selfColor = new Color(tint.selfColor.r, tint.selfColor.g, tint.selfColor.b, alpha + Game.dt);
                }
            } else {              
                foreach (var tint in tints) {
                    tint.selfColor = new Color(tint.selfColor.r, tint.selfColor.g, tint.selfColor.b, 1f);
                }
            }
        } else if (alpha > 0) {
            foreach (var tint in tints) {
                tint.selfColor = new Color(tint.selfColor.r, tint.selfColor.g, tint.selfColor.b, alpha - Game.dt);
            }
        } else {
            // Fade-out done: tracked fish leave allFishes and are deactivated, while boat jumpers,
            // never in the list, are destroyed.
            if (!jumpOverBoat) {
			    allFishes.Remove(this);
			    gameObject.SetActive(false);
            } else {
                Destroy(gameObject);
            }
		}
		if (!isDead) {
			// Fade out when there is no boat, when the fish is over 20 units from it, or when a
			// boat jumper has spent its 0.1 s after landing.
			if (BoatScript.instance == null 
                || Geometry.lengthOfVector3((transform.position - BoatScript.position)) > 20
                || (jumpOverBoat && jumpState == JumpState.AfterJump && jumpOverBoatTimer >= jumpOverBoatPeriod)) 
            {
				fadingOut = true;
			}
            // speed multiplier
            float multiplier = 1;

            // Boat jumpers take their speed factor from the jump stage: 0 while approaching, since
            // position is set directly, 4 in the air and 1 after landing.
            if (jumpOverBoat) {
                multiplier = JumpOverBoatHandler();
            } else {              
			    // A swimming, living player within 2.5 units turns the fish straight away from
			    // them; if there are several, the last one in the array wins.
			    foreach (var p in Game.instance.players) {
				    if (p != null && p.swimming && !p.isDead && Geometry.lengthOfVector3(p.transform.position - transform.position) < 2.5f) {
					    angle = Geometry.angleOfVector3(transform.position - p.transform.position);
				    }
			    }

                // Counter still running: circle at double turning speed for the first 5 s, then
                // swim straight until 7 s, with no tail animation during this phase.
                if (stuckAroundRod < stuckAroundRodPeriod * 1.4f) {
                    stuckAroundRod += Game.dt;
                    if (stuckAroundRod < stuckAroundRodPeriod) {
                        if (isRight) {
                            angle += turningSpeed * 2 * Game.dt;
                        } else {
                            angle -= turningSpeed * 2 * Game.dt;
                        }
                    }
                } else {
                    timeCounter += Game.dt;
                    // Wandering cycle: straight until periodWithoutTurning, then turning for
                    // periodWithTurning more, measured from the same counter.
                    if (timeCounter >= periodWithoutTurning) {
                        if (timeCounter < periodWithoutTurning + periodWithTurning) {
                            if (isRight) {
                                angle += turningSpeed * Game.dt;
                                RotateTints(false, turnRight: true);
                            } else {
                                angle -= turningSpeed * Game.dt;
                                RotateTints(false);
                            }
                        } else {
                            // Subtracting instead of zeroing carries the overshoot into the next
                            // cycle; with periods 1.5 and 2, a counter of 3.52 becomes 0.02.
                            timeCounter -= periodWithoutTurning + periodWithTurning;
                            // Gives each turning direction about even odds.
                            isRight = Random.Range(0f, 2f) > 1f;
                            RotateTints(true);
                        }
                    } else {
                        RotateTints(true);
                    }
                }
            }
		    // Advances multiplier × speed × Game.dt along angle, so a factor of 0 leaves the fish
		    // where the jump handler put it.
		    transform.position += Geometry.createVector3(angle, multiplier * speed * Game.dt);
		} else if (!isFood) {
			if (!isStopped) {
				// Hanging on the rod, the heading jitters ±15° each frame around the rod-ward
				// direction passed to caught.
				angle = angleCaught + Random.Range(-15f, 15f);
			} else {
				// Reached through food: the fish spins while it is pulled toward the boat's food
				// place.
				angle += turningSpeed * 2 * Game.dt;
				var vectorToPlace = BoatScript.instance.foodPlace() - transform.position;
				var distance = Geometry.lengthOfVector3(vectorToPlace);
				// Each frame closes 3 × Game.dt of the remaining offset, so the approach slows
				// near the end; once within 3 × Game.dt it snaps into place and becomes food.
				if (distance > 3 * Game.dt) {
					transform.position += vectorToPlace * 3 * Game.dt;
					transform.position = new Vector3(transform.position.x, transform.position.y, deadZ);
				} else {
					transform.position = BoatScript.instance.foodPlace();
					transform.position = new Vector3(transform.position.x, transform.position.y, deadZ);
					isFood = true;
					// The Interact is added only once the fish rests at the food place, so players
					// can eat it from then on.
					addInteract();
				}
			}
			RotateTints(true);
		} else {
			// Hands this fish to the interacting player unless that player is already eating.
			if (interact.ed && interact.player != null && !interact.player.eating) {
				interact.player.eatFish(this);
			}
			// Bounce animation of numJump hops, each jumpPeriod long; when it ends, tint scales
			// and tail angles go back to rest.
			if (jumpTimer < jumpPeriod * numJump) {
				jumpTimer += Game.dt;
				if (jumpTimer >= jumpPeriod * numJump) {
					tints[0].transform.localScale = new Vector3(1f, 1f, 1f);
					tints[1].transform.localScale = new Vector3(1f, 1f, 1f);
					tints[2].transform.localScale = new Vector3(1f, 1f, 1f);
					tints[0].transform.localEulerAngles = new Vector3(0f, 0f, 0f);
					tints[2].transform.localEulerAngles = new Vector3(0f, 0f, 0f);
				} else {
					RotateTints(true);
					// Starting hop jumpCount+1: store the start pose, then pick a random direction
					// whose length shrinks each hop (0.015 for the first of five, 0.003 for the
					// last) and a turn within ±90°.
					if (jumpTimer > jumpPeriod * jumpCount) {
						jumpCount++;
						posBeforeJump = transform.localPosition;
						jumpVec = Geometry.createVector3(Random.value * 360f, 0.003f * (numJump - jumpCount + 1));
						angleBeforeJump = angle;
						jumpAngle = Random.Range(-90f, 90f);
					} else {
						// Eases from the hop's start pose using the time since this hop began,
						// over one jumpPeriod.
						float t = Easing.SineEaseOut((jumpTimer - jumpPeriod * (jumpCount - 1)), 0, 1, jumpPeriod);
						transform.localPosition = posBeforeJump + jumpVec * t;
						angle = angleBeforeJump + (jumpAngle) * t;
					}
				}
			}
		}

		// angle is the travel direction; the 180° offset lines the sprite up with it.
		transform.eulerAngles = Vector3.forward * (angle + 180f);
	}
	/// <summary>
	/// Each array needs at least five entries because the type wraps modulo 5; type 7 uses index 2.
	/// </summary>
	public void setType(int _type) {
		tints[0].GetComponent<SpriteRenderer>().sprite 
            = types0[_type % 5];
        tints[1].GetComponent<SpriteRenderer>().sprite 
            = types1[_type % 5];
        tints[2].GetComponent<SpriteRenderer>().sprite 
            = types2[_type % 5];
	}
	/// <summary>
	/// Spawns a fish 15 units from the Game object's position on the side opposite _angle, so it
	/// starts out heading back toward that point, scattered by up to _speed/4. Turning speed is
	/// inverse to speed: at speed 2 it is 250 to 500 per second.
	/// </summary>
	public static FishScript create(int _type, float _angle = 0, float _speed = 2f) {
      	//generation point
    	var vector = Game.instance.transform.position + Geometry.createVector3(_angle + 180f, 15f) + Vector3.forward * 12;
        //floating
        vector += Geometry.createVector3(Random.Range(0f, 360f), Random.Range(0, _speed / 4f));
      	FishScript fish = ObjectPool.fishPool.get(vector).GetComponent<FishScript>();
		fish.transform.parent = ObjectPool.fishPool.transform;
		fish.transform.position = vector;
		fish.setType(_type);
        // Random size between 2 and 3.5; caught multiplies it by a further 1.5.
        fish.transform.localScale = new Vector3(1f, 1f, 1f) * Random.Range(2f, 3.5f);
		fish.angle = _angle + Random.Range(-10f, 10f);
		fish.speed = _speed;
		fish.name = "Fish";

		fish.isRight = Random.Range(0f, 2f) > 1f;
		fish.periodWithoutTurning = Random.Range(1.2f, 2f);
		fish.periodWithTurning = Random.Range(1f, 3f);
		fish.turningSpeed = (Random.Range(500f, 1000f) / _speed);

		fish.Init();
		return fish;
	}
	/// <summary>
	/// Ignored for fish that are already dead, so a fish is caught only once; it is pinned to the
	/// origin of the rod box and leaves allFishes.
	/// </summary>
	public void caught(GameObject rodCollisionBox, float _angle) {
		if (!isDead) {
			transform.parent = rodCollisionBox.transform;
			transform.localPosition = Vector3.zero;
			angleCaught = _angle;
			transform.localScale *= 1.5f;
			isDead = true;
			ChangeTintInWater(false);
            if (!jumpOverBoat)
			    allFishes.Remove(this);
        }            
	}
	public void ChangeTintInWater(bool inWater) {
		foreach (var tint in tints) {
			tint.inWater = inWater;
		}
	}
	/// <summary>
	/// Called by the rod after reeling in and by the boat jump on touching a player; isStopped
	/// switches Update to pulling the fish toward the boat's food place.
	/// </summary>
	public void food(GameObject boat) {
		isDead = true;
		isStopped = true;
		transform.parent = boat.transform;
	}

	/// <summary>
	/// The rod's catch box tracks fish entering and leaving it through these calls.
	/// </summary>
	void OnTriggerEnter2D(Collider2D other) {
		if (other.CompareTag("CatchFish")) {
			other.gameObject.GetComponent<FishCatchingCollisionBox>().triggerEnter(gameObject);
		}
	}
	void OnTriggerExit2D(Collider2D other) {
		if (other.CompareTag("CatchFish")) {
			other.gameObject.GetComponent<FishCatchingCollisionBox>().triggerExit(gameObject);
		}
	}
	/// <summary>
	/// Same flee rule as the player scan in Update, but for a player collider reported from
	/// elsewhere; boat jumpers and dead fish ignore it.
	/// </summary>
	public void playerTrigger(Collider2D other) {        
        // check jump over boat for no collision
        if (!jumpOverBoat && !isDead && other.GetComponent<PlayerScript>().swimming) {
			angle = Geometry.angleOfVector3(transform.position - other.transform.position);
		}
	}
	public void addInteract() {
		interact = gameObject.AddComponent<Interact>();
		interact.tint = tints[1];
		interact.multiItemInteract = true;
	}
	public void removeInteract() {
		if (interact == null) return;
        Destroy(interact);
	}

	/// <summary>
	/// Restarts circling only after the previous circling and straight drift have both ended, so
	/// repeated calls don't prolong it.
	/// </summary>
	public void aroundRod() {
        if (stuckAroundRod >= stuckAroundRodPeriod * 1.4f) {
            stuckAroundRod = 0;
        }
	}

    private enum JumpState {
        BeforeJump,
        Jump,
        AfterJump
    }
	/// <summary>
	/// Tail animation driven by animTimer: angleAnimTmr is a triangle wave going 0→1→0 over
	/// animPeriod, and sizeTmr is the same wave at twice the rate, stretching y between 0.8 and
	/// 1.2. With animPeriod 0.4 and animTimer 0.1, angleAnimTmr is 0.5 and sizeTmr is 1, giving y
	/// scale 1.2.
	/// </summary>
	public void RotateTints(bool goStraight, bool turnRight = false) {
        // Wrapping here keeps animTimer bounded, since Update only adds to it.
        animTimer = animTimer % animPeriod;
        float angleAnimTmr = animTimer / animPeriod;
        if (angleAnimTmr > 0.5f)
            angleAnimTmr = 1 - angleAnimTmr;
        angleAnimTmr *= 2;
        float sizeTmr = (animTimer % (animPeriod * 0.5f)) / (animPeriod * 0.5f);
        if (sizeTmr > 0.5f)
            sizeTmr = 1 - sizeTmr;
        sizeTmr *= 2;

        float oneTailXAngle = 75f;
        float sideTailXAngle = 45f;

        tints[0].transform.localScale = new Vector3(1f, 0.8f + 0.4f * sizeTmr, 1f);
        tints[1].transform.localScale = new Vector3(1f, 0.8f + 0.4f * sizeTmr, 1f);
        tints[2].transform.localScale = new Vector3(1f, 0.8f + 0.4f * sizeTmr, 1f);

		// Turning uses the 75° tail limit and straight swimming the 45° sway range; tint 1 is only
		// scaled, never rotated.
		if (!goStraight) {
			if (turnRight) {
				tints[0].transform.localEulerAngles = new Vector3(0, 0, Easing.SineEaseOut(angleAnimTmr, -oneTailXAngle, 0, 1f));
				tints[2].transform.localEulerAngles = new Vector3(0, 0, jumpPeriod * Easing.SineEaseOut(1f - angleAnimTmr, -oneTailXAngle, 0, 1f));
			} else {
				tints[0].transform.localEulerAngles = new Vector3(0, 0, Easing.SineEaseOut(angleAnimTmr, 0, oneTailXAngle, 1f));
				tints[2].transform.localEulerAngles = new Vector3(0, 0, jumpPeriod * Easing.SineEaseOut(1f - angleAnimTmr, 0, oneTailXAngle, 1f));
			}
		} else {
            tints[0].transform.localEulerAngles = new Vector3(
				0, 
				0, 
                Easing.SineEaseOut(angleAnimTmr, -sideTailXAngle, sideTailXAngle * 2, 1f)
			);
			tints[2].transform.localEulerAngles = new Vector3(
				0, 
				0, 
                jumpPeriod * Easing.SineEaseOut(angleAnimTmr, -sideTailXAngle, sideTailXAngle * 2, 1f)
			);
		}
	}

    /// <summary>
    /// Runs the boat jump as a stage machine and returns Update's speed factor. BeforeJump eases
    /// the fish from where it started to a point by the boat; Jump keeps it out of water for 1 to
    /// 1.5 s and turns it into food if any active player is within 0.5 units; AfterJump only
    /// advances the timer that Update uses to start the fade.
    /// </summary>
    private float JumpOverBoatHandler() {
        switch (jumpState) {
            case JumpState.BeforeJump:
                jumpOverBoatTimer += Game.dt;
                if (jumpOverBoatTimer < jumpOverBoatPeriod) {
                    transform.position = jumpOverBoatFirstPos + (jumpBoatOffset() - jumpOverBoatFirstPos) * Easing.SineEaseOut(jumpOverBoatTimer, 0, 1, jumpOverBoatPeriod);
                } else {
                    // Reset the timer and pick the airborne time, then switch tints out of water
                    // and play a splash.
                    jumpOverBoatTimer = 0;
                    jumpState = JumpState.Jump;
                    jumpOverBoatPeriod = Random.Range(1f, 1.5f);
                    ChangeTintInWater(false);
                    transform.position = new Vector3(transform.position.x, transform.position.y, -2f);
                    WelnoriaAudioSource.PlayInstance(AudioResources.instance.splash, AudioType.Effect, null, 0.2f, Random.Range(1.3f, 1.7f));
                }
                return 0;

            case JumpState.Jump:
                jumpOverBoatTimer += Game.dt;
                if (jumpOverBoatTimer >= jumpOverBoatPeriod) {
                    jumpOverBoatTimer = 0;
                    // 0.1 s after landing, the fade-out condition in Update fires.
                    jumpOverBoatPeriod = 0.1f;
                    jumpState = JumpState.AfterJump;
                    ChangeTintInWater(true);
                    transform.position = new Vector3(transform.position.x, transform.position.y, 2f);
                    WelnoriaAudioSource.PlayInstance(AudioResources.instance.splash, AudioType.Effect, null, 0.2f, Random.Range(1.3f, 1.7f));
                } else {
                    bool foodForPlayer = false;
                    for (var i = 0; i < Game.instance.players.Length; i++) {
                        if (Game.instance.players[i] != null && Game.instance.players[i].gameObject.activeSelf
                            && Geometry.lengthOfVector3(Game.instance.players[i].transform.position - transform.position) < jumpOverBoatPlayerDistance) 
                        {
                            foodForPlayer = true;
                            break;
                        }
                    }
                    if (foodForPlayer) {
                        // food sets isDead, so from the next frame Update pulls the fish to the
                        // boat instead of continuing the jump.
                        food(BoatScript.instance.gameObject);
                    }                  
                }
                return 4;

            default:
                jumpOverBoatTimer += Game.dt;
                return 1;
        }
    }

    JumpState jumpState;
    /// <summary>
    /// Target of the approach: 4 units from the boat opposite the fish's heading, shifted by
    /// jumpOverBoatOffset along the boat's rotation. It is recomputed every frame, so it follows a
    /// moving boat, and it keeps the fish's own z so the easing leaves depth alone.
    /// </summary>
    private Vector3 jumpBoatOffset() {
        var vector = BoatScript.instance.transform.position + Geometry.createVector3(angle + 180f, 4f) + Geometry.createVector3(BoatScript.instance.transform.eulerAngles.z, jumpOverBoatOffset);
        vector.z = transform.position.z;
        return vector;
    }
}

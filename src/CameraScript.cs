/*
 * Drives the main camera each frame. It follows the average position of the living, active players
 * and any talking NPCs, or a forced object instead. It picks a zoom from the game situation or
 * from manual input and passes it through CameraFixer. It also runs screen shake, a fading color
 * flash and a black loading screen that fades in, reloads the scene and fades out as
 * deadScreenTimer counts down. Other scripts drive it through the static AddScreenShake,
 * flashColor and forceCameraObject members. Start depends on CameraFixer.instance, which is set in
 * CameraFixer's Awake.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class CameraScript : MonoBehaviour {

	public static CameraScript instance;

	PlayerScript player;

	/// <summary>
	/// When set, the camera follows this object instead of the players and NPCs.
	/// </summary>
	public static Transform forceCameraObject;
	public float cameraSpeed;

	public bool forcingZoom;
	public float zoomForced;
	public float zoom;

	float zoomSpeed = 2f;

	/// <summary>
	/// This is the zoom that the automatic logic eases toward. A new situation zoom replaces it
	/// only after persisting for idealZoomChangePeriod seconds.
	/// </summary>
	float idealZoom;
	float idealZoomChangePeriod = 2f;
	float idealZoomChangeCounter;
	float idealZoomActivePeriod = 5f;
	/// <summary>
	/// Counts the seconds since the last manual zoom input. Automatic zoom resumes only once this
	/// reaches idealZoomActivePeriod, so a manual zoom holds for 5 seconds.
	/// </summary>
	float idealZoomActiveCounter;
	public float minZoom;
	float everyoneDeadZoom = 5f;
	float middleZoom = 7f;
	public float maxZoom;

	public float maxY;

	public GameObject binocularView;
	public GameObject map;

	/// <summary>
	/// Holds the remaining shake time. It also sets the amplitude, which is a quarter of this value
	/// in world units.
	/// </summary>
	static float screenShake;

	public Image whiteFlash;
	const float whiteFlashPeriod = 0.3f;
	const float whiteFlashMaxAlpha = 2f;
	/// <summary>
	/// Falls by whiteFlashMaxAlpha / whiteFlashPeriod per second, so a flash started at 2 reaches
	/// zero after 0.3 s.
	/// </summary>
	static float whiteFlashAlpha;

	public Image loadingBlackScreen;
	public Text loadingBlackScreenLoadingText;
	public Text loadingBlackScreenTipText;
	public float deadScreenTimer;
	bool restarted;

	/// <summary>
	/// Set on any frame in which manual zoom input was applied, and cleared each frame that the
	/// automatic zoom logic runs.
	/// </summary>
	public static bool pressingZoom;

	Vector3 debugCameraPosOffset;
	float debugCameraZoomMult;

	void Awake () {
		CameraScript.instance = this;
		Screen.orientation = ScreenOrientation.LandscapeLeft;
		this.debugCameraPosOffset = Vector3.zero;
		this.debugCameraZoomMult = 1f;
	}

	void Start () {
		// Starts on the players' group transform, keeping the camera's own z.
		this.transform.position = new Vector3(GameState.instance.players.position.x, GameState.instance.players.position.y, this.transform.position.z);
		// Applies the starting zoom through CameraFixer, so the aspect correction holds from the
		// first frame.
		CameraFixer.instance.orthographicSize = this.zoom;
	}

	void Update () {
		// In developer mode, C and V move the view one unit up or down, B and N move it left or
		// right, and Z and X change the zoom multiplier by 0.1.
		if (Game.developerMode) {
			if (Input.GetKeyDown(KeyCode.C)) {
				this.debugCameraPosOffset += Vector3.up;
			} else if (Input.GetKeyDown(KeyCode.V)) {
				this.debugCameraPosOffset -= Vector3.up;
			}

			if (Input.GetKeyDown(KeyCode.B)) {
				this.debugCameraPosOffset += Vector3.left;
			} else if (Input.GetKeyDown(KeyCode.N)) {
				this.debugCameraPosOffset -= Vector3.left;
			}

			if (Input.GetKeyDown(KeyCode.Z)) {
				this.debugCameraZoomMult += 0.1f;
			} else if (Input.GetKeyDown(KeyCode.X)) {
				this.debugCameraZoomMult -= 0.1f;
			}
		}

		// This stays true when no player slot is filled or active, so an empty player array also
		// counts as everyone dead.
		bool everyoneDead = true;

		for (int i = 0; i < Game.instance.players.Length; i++) {
			if (Game.instance.players[i] != null && Game.instance.players[i].gameObject.activeSelf && !Game.instance.players[i].isDead) {
				everyoneDead = false;
				break;
			}
		}

		if (everyoneDead) {
			if (this.binocularView.activeSelf) {
				this.binocularView.SetActive(false);
			}
			if (map.activeSelf) {
				map.SetActive(false);
			}
			if (!Game.paused) {
				Game.timeSpeed = 1f;
			}
		}

		// The camera only follows its target while the binocular view is closed.
		if (!this.binocularView.activeSelf) {
			// target's position
			Vector3 target = Vector3.zero;
			bool forceLook = false;
			if (CameraScript.forceCameraObject == null) {
				// Averages the positions of living, active players and of each non-null talking
				// NPC. Any counted player on a boat turns on look-ahead.
				int amount = 0;
				for (int i = 0; i < Game.instance.players.Length; i++) {
					if (Game.instance.players[i] != null && Game.instance.players[i].gameObject.activeSelf) {
						PlayerScript currentPlayer = Game.instance.players[i];
						if (!Game.instance.players[i].isDead) {
							target += currentPlayer.transform.position;
							if (currentPlayer.onBoat > 0) {
								forceLook = true;
							}
							amount++;
						}
					}
				}
				for (int i = 0; i < NPC.currentlyTalkingNPCs.Count; i++) {
					if (NPC.currentlyTalkingNPCs[i] != null) {
						target += NPC.currentlyTalkingNPCs[i].transform.position;
						amount++;
					}
				}
				if (amount != 0) {
					target /= amount;
				}
				if (forceLook && !BoatScript.instance.stopped) {
					// Offsets the target along the boat's z angle plus 180° by half its speed
					// times timeSpeed.
					target += Geometry.createVector3(BoatScript.instance.transform.eulerAngles.z+180f, BoatScript.instance.speed * Game.timeSpeed * 0.5f);
				}
			} else {
				target = CameraScript.forceCameraObject.transform.position;
			}

			// A target at exactly x = 0, y = 0 counts as no target, which is what the sum gives
			// when nobody was counted. In that case a fully dead party makes the camera drift left
			// and slowly rotate.
			if (target.x != 0 || target.y != 0) {
				target += this.debugCameraPosOffset;
				Vector3 toTarget = new Vector3(target.x - this.transform.position.x, target.y - this.transform.position.y, 0f);
				float distance = Geometry.lengthOfVector3(toTarget);
				// The step is a fraction of the remaining distance, so panning eases out, and it
				// shrinks when the size is below 5. For example, distance 4, cameraSpeed 3, dtPure
				// 0.02 and size 2.5 give 4 × 3 × 0.02 × 0.5 = 0.12.
				Vector3 step = toTarget * cameraSpeed * Game.dtPure * Mathf.Min(1f, CameraFixer.instance.orthographicSize / 5f);
				float stepLength = Geometry.lengthOfVector3(step);

				// If the step would pass the target, as after a long frame, the camera snaps onto
				// it instead.
				if (stepLength <= distance) {
					this.transform.position += step;
				} else {
					this.transform.position = new Vector3(target.x, target.y, this.transform.position.z);
				}
			} else {
				if (everyoneDead) {
					this.transform.position += new Vector3(-0.5f * Game.dtPure, 0f, 0f);
					this.transform.eulerAngles += new Vector3(0f, 0f, 2f * Game.dtPure);
				}
			}
		}

		// Zoom is left untouched while the map is open or the game is paused.
		if (!this.map.activeSelf && !Game.paused) {
			if (!this.forcingZoom) {
				if (this.idealZoomActiveCounter < this.idealZoomActivePeriod) {
					this.idealZoomActiveCounter += Game.dtPure;
				}

				float situationZoom = 0f;

				// Death and NPC conversation set the zoom immediately and end any manual-zoom
				// hold.
				if (everyoneDead) {
					this.idealZoom = everyoneDeadZoom;
					situationZoom = everyoneDeadZoom;
					this.idealZoomActiveCounter = this.idealZoomActivePeriod;
				} else if (NPC.noOfCurrentlyTalkingNPCs() > 0) {
					this.idealZoom = minZoom;
					situationZoom = minZoom;
					this.idealZoomActiveCounter = this.idealZoomActivePeriod; // no gradual decrease of group's zoom
				} else {
					// find first alive player
					PlayerScript player = null;
					for (int i = 0; i < Game.instance.players.Length; i++) {
						if (Game.instance.players[i] != null && !Game.instance.players[i].isDead && Game.instance.players[i].gameObject.activeSelf) {
							player = Game.instance.players[i];
							break;
						}
					}
					if (player == null) {
						// everyone is dead
						situationZoom = this.maxZoom;
					} else if (player.onBoat > 0) {
						situationZoom = this.maxZoom;
					} else if (player.onIsland > 0) {
						if (player.horizontalAxis != 0 || player.verticalAxis != 0) {
							situationZoom = this.maxZoom;
						} else {
							// standing on an island will give this middle zoom level
							situationZoom = this.middleZoom;
						}
					} else {
						situationZoom = this.maxZoom;
					}

					// A differing situation zoom must accumulate more than idealZoomChangePeriod
					// seconds (2 s) before it is adopted. Leaving the NPC zoom drops idealZoom to
					// middleZoom at once.
					if (this.idealZoom != situationZoom) {
						if (this.idealZoom == this.minZoom) {
							this.idealZoom = this.middleZoom;
						}
						this.idealZoomChangeCounter += Game.dtPure;
						if (this.idealZoomChangeCounter > this.idealZoomChangePeriod) {
							this.idealZoomChangeCounter = 0f;
							this.idealZoom = situationZoom;
						}
					}

				}

				CameraScript.pressingZoom = false;

				if (!Game.debugCameraZoomOff) {
					// The easing speed grows with the gap, since mult is the distance but at least
					// 1. For example, zoom 10, ideal 7 and dtPure 0.02 step by 2 × 0.02 × 3 =
					// 0.12, and within one step the zoom snaps to the ideal.
					if (this.idealZoomActiveCounter >= this.idealZoomActivePeriod) {
						float mult = Mathf.Max(1f, Mathf.Abs(this.idealZoom - this.zoom));
						if (this.zoom > this.idealZoom + this.zoomSpeed * Game.dtPure * mult) {
							this.zoom -= this.zoomSpeed * Game.dtPure * mult;
						} else if (this.zoom < this.idealZoom - this.zoomSpeed * Game.dtPure) {
							this.zoom += this.zoomSpeed * Game.dtPure * mult;
						} else {
							this.zoom = this.idealZoom;
						}
					}

					// Each manual input (wheel, joystick or keyboard) subtracts from the size, so
					// positive input zooms in. It also restarts the hold counter, which pauses
					// automatic zoom.
					if (Input.GetAxisRaw(InputStr.MouseScrollWheel) != 0f) {
						CameraScript.pressingZoom = true;
						this.zoom -= 200f * Input.GetAxisRaw(InputStr.MouseScrollWheel) * Game.dtPure;
						this.idealZoomActiveCounter = 0f;
					}

					float axis = GetZoomJoystickAxis();
					if (Mathf.Abs(axis) > 0.1f) {
						CameraScript.pressingZoom = true;
						this.zoom -= 10f * axis * Game.dtPure;
						this.idealZoomActiveCounter = 0f;
					}

					if (Input.GetAxisRaw(InputStr.ZoomKeyboard) != 0f) {
						CameraScript.pressingZoom = true;
						this.zoom -= 10f * Input.GetAxisRaw(InputStr.ZoomKeyboard) * Game.dtPure;
						this.idealZoomActiveCounter = 0f;
					}
				}
				// Both automatic and manual zoom are clamped to [minZoom, maxZoom]. A forced zoom
				// bypasses this clamp.
				if (this.zoom < this.minZoom) {
					this.zoom = this.minZoom;
				} else if (this.zoom > this.maxZoom) {
					this.zoom = this.maxZoom;
				}
			} else {
				this.zoom = this.zoomForced;
			}

			// The debug multiplier is applied after the clamp, so the final size can leave the
			// range.
			CameraFixer.instance.orthographicSize = this.zoom * this.debugCameraZoomMult;
		}

		// Scales the camera object with the view, so objects parented to it keep their screen
		// size. Size 5 gives scale 1.
		this.transform.localScale = new Vector3(CameraFixer.instance.orthographicSize / 5f, CameraFixer.instance.orthographicSize / 5f, 1f);

		if (screenShake > 0 && !Game.paused) {
			// Each frame adds a random offset of screenShake × 0.25 in a random direction. The
			// follow step pulls the camera back on later frames.
			this.transform.position += Geometry.createVector3(Random.value * 360f, screenShake * 0.25f);
			screenShake -= Game.dt;
		}

		if (this.whiteFlash != null && whiteFlashAlpha > 0f) {
			whiteFlashAlpha -= (Game.dtPure * whiteFlashMaxAlpha / whiteFlashPeriod);
			if (whiteFlashAlpha > 0f) {
				this.whiteFlash.color = new Color(this.whiteFlash.color.r, this.whiteFlash.color.g, this.whiteFlash.color.b, whiteFlashAlpha);
			} else {
				this.whiteFlash.gameObject.SetActive(false);
			}
		}

		// When the timer is above 3, the screen fades in with alpha (5 − timer) × 0.5, so 4 gives
		// 0.5. Between 2 and 3 it is fully opaque, and the active scene is reloaded while
		// restarted is false. Between 0 and 2 it fades out with alpha timer × 0.5. At 0 or below
		// it is hidden and time speed returns to 1.
		if (this.loadingBlackScreen.gameObject.activeSelf) {
			this.deadScreenTimer -= Game.dtPure;
			Image img = this.loadingBlackScreen;
			Text loadingText = this.loadingBlackScreenLoadingText;
			Text tipText = this.loadingBlackScreenTipText;
			if (this.deadScreenTimer > 3f) {
				restarted = false;
				img.color = new Color(img.color.r, img.color.g, img.color.b, (5f - this.deadScreenTimer) * 0.5f);
				loadingText.color = new Color(loadingText.color.r, loadingText.color.g, loadingText.color.b, img.color.a);
				tipText.color = new Color(tipText.color.r, tipText.color.g, tipText.color.b, img.color.a);
			} else if (this.deadScreenTimer > 2f) {
				if (!restarted) {
					SceneManager.LoadScene( SceneManager.GetActiveScene().buildIndex ); //restart scene
				} else {
					EventRelatedObject.kill = false;
				}
				img.color = new Color(img.color.r, img.color.g, img.color.b, 1f);
				loadingText.color = new Color(loadingText.color.r, loadingText.color.g, loadingText.color.b, 1f);
				tipText.color = new Color(tipText.color.r, tipText.color.g, tipText.color.b, 1f);
			} else if (this.deadScreenTimer > 0f) {
				img.color = new Color(img.color.r, img.color.g, img.color.b, this.deadScreenTimer * 0.5f);
				loadingText.color = new Color(loadingText.color.r, loadingText.color.g, loadingText.color.b, img.color.a);
				tipText.color = new Color(tipText.color.r, tipText.color.g, tipText.color.b, img.color.a);
			} else {
				this.loadingBlackScreen.gameObject.SetActive(false);
				Game.timeSpeed = 1f;
			}
		}
	}

	/// <summary>
	/// Adds shake but never past maxValue, and leaves any larger existing shake unchanged. For
	/// example, 0.3 plus 0.5 with a max of 0.6 gives 0.6.
	/// </summary>
	public static void AddScreenShake (float addValue, float maxValue) {
		if (CameraScript.screenShake < maxValue) {
			CameraScript.screenShake += addValue;
			if (CameraScript.screenShake > maxValue) {
				CameraScript.screenShake = maxValue;
			}
		}
	}

	/// <summary>
	/// The color's alpha scales the starting strength, so alpha 1 fades over 0.3 s and alpha 0.5
	/// over 0.15 s. Nothing happens without an instance and a flash image.
	/// </summary>
	public static void flashColor (Color color) {
		if (CameraScript.instance != null && CameraScript.instance.whiteFlash != null) {
			CameraScript.instance.whiteFlash.color = color;
			CameraScript.whiteFlashAlpha = whiteFlashMaxAlpha * color.a;
			CameraScript.instance.whiteFlash.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Read with Input.GetAxis rather than GetAxisRaw. Update ignores magnitudes of 0.1 or less.
	/// </summary>
	public static float GetZoomJoystickAxis () {
		return Input.GetAxis(InputStr.ZoomJoystick);
	}
}

/*
 * Carries the player home on a dragon once they enter its trigger. Entering locks player control
 * and hands the camera to the dragon; Update then moves the player onto the riding puppet over 3
 * seconds while zooming the camera to 10. Next a SplineSolver flies the dragon while the puppet,
 * dressed like the player, stands in for them and the zoom rises to 40 at mid-flight and back.
 * When the spline finishes, control, camera and waves are restored and home music fades in while
 * the flight sound fades out.
 */
using UnityEngine;

public class DragonRide : MonoBehaviour {

	public enum State {
		WaitForPlayer, GettingReadyForTakeOff, Spline, Finish
	}

	public State state;

	Animator animator;
	Animator animatorPuppet;
	PlayerScript player;
	int islandIndex;
	const float rotateSpeed = 30;
	const float speed = 10;
	const float speedFast = 10;
	public Person puppet;
	SplineSolver splineSolver;
	float z;
	Vector3 playerPos;
	float timer;
	float zoomFirst, zoomLast, period;

	float playerFirstAngle;
	Vector3 playerFirstPos;

	public GameObject homeIslandBeginning, homeIslandEnd;

	WelnoriaAudioSource audioSource;
	public WelnoriaAudioSource homeMusic;
	bool playedHomeMusic;

	bool audioOn;

	bool landAnimationCalled;

	void Start () {
		animator = GetComponent<Animator>();
		animator.Play("dragonGreenBoatVisit idle2");
		animatorPuppet = puppet.GetComponent<Animator>();
		audioOn = false;
		splineSolver = GetComponent<SplineSolver>();
		landAnimationCalled = false;
		audioSource = GetComponent<WelnoriaAudioSource>();
	}
	
	void Update () {
		animator.speed = Game.timeSpeed;
		switch(state) {
		case State.WaitForPlayer:
			if(player != null) {
				state = State.GettingReadyForTakeOff;
				audioOn = true;
				timer = 0;
				period = 3;
				zoomFirst = CameraScript.instance.zoom;
				zoomLast = 10;
				CameraScript.instance.forcingZoom = true;
				CameraScript.instance.zoomForced = zoomFirst;
			}
			break;

		case State.GettingReadyForTakeOff:
			timer += Game.dt;
			if(timer < period) {
				CameraScript.instance.zoomForced = Easing.Linear(timer, zoomFirst, zoomLast - zoomFirst, period);
				// The player slides linearly to the puppet while their rotation eases in and out
				// toward the puppet's angle.
				player.transform.position = playerFirstPos + (puppet.transform.position - playerFirstPos) * Easing.Linear(timer, 0, 1, period);
				player.transform.eulerAngles = Vector3.forward * (
					playerFirstAngle + Geometry.differenceOfAnglesNegative(puppet.transform.eulerAngles.z, playerFirstAngle) * Easing.SineEaseInOut(timer, 0, 1, period)
				);
			}
			else {
				state = State.Spline;
				z = transform.position.z;
				splineSolver.StartAnim();
				puppet.gameObject.SetActive(true);
				// From here the puppet, copied from the player's look, is what is seen riding; the
				// real player is kept at z 15.
				puppet.LookLike(player.GetComponent<Person>());
				puppet.GetComponent<Animator>().Play("PersonStill");
				EffectsParent.instance.waves.SetActive(false);
				EffectsParent.instance.waveStretched.SetActive(true);
				// Snaps the stretched waves to a 2-unit grid toward zero, e.g. x 7.3 becomes 6 and
				// -7.3 becomes -6.
				float x = transform.position.x - transform.position.x % 2;
				float y = transform.position.y - transform.position.y % 2;
				EffectsParent.instance.waveStretched.transform.position = new Vector3(x, y, EffectsParent.instance.waveStretched.transform.position.z);
				CameraScript.instance.zoomForced = zoomLast;
				zoomFirst = zoomLast;
				zoomLast = 40;
				player.transform.position = new Vector3(puppet.transform.position.x, puppet.transform.position.y, 15);
				audioSource.Play();
				animator.Play("dragonOnBoatFlyOff");
			}
			break;

		case State.Spline:
			if(splineSolver.finished) {
				transform.position = new Vector3(transform.position.x, transform.position.y, z);
				player.transform.position = new Vector3(puppet.transform.position.x, puppet.transform.position.y, playerPos.z);
				player.transform.eulerAngles = puppet.transform.eulerAngles;
				player.forceDisableControl = false;
				CameraScript.instance.forcingZoom = false;
				puppet.gameObject.SetActive(false);
				CameraScript.forceCameraObject = null;
				state = State.Finish;
				EffectsParent.instance.waves.SetActive(true);
				EffectsParent.instance.waveStretched.SetActive(false);
			}
			else {
				player.transform.position = new Vector3(playerPos.x, playerPos.y, 15);
				float x = transform.position.x - transform.position.x % 2;
				float y = transform.position.y - transform.position.y % 2;
				EffectsParent.instance.waveStretched.transform.position = new Vector3(x, y, EffectsParent.instance.waveStretched.transform.position.z);
				timer = splineSolver.timer;
				// Zoom follows a triangle over the flight: with finishPeriod 20, t = 5 gives 10 +
				// 30 × 5/10 = 25, peaking at 40 when t is 10.
				period = splineSolver.finishPeriod * 0.5f;
				if(timer > period) {
					timer = splineSolver.finishPeriod - timer;
				}
				CameraScript.instance.zoomForced = Easing.Linear(timer, zoomFirst, zoomLast - zoomFirst, period);

				// Landing animation starts once, 0.25 seconds before the spline ends.
				if(!landAnimationCalled && splineSolver.timer > splineSolver.finishPeriod - 0.25f) {
					landAnimationCalled = true;
					animator.Play("dragonLandOnBoat");
				}
			}
			break;

		case State.Finish:
			// Flight sound fades at 0.2 per second; home music starts at volume 0 and rises at the
			// same rate until it is held at 1.
			if(audioSource.volume > 0) {
				audioSource.changeVolume(audioSource.volume - Game.dt * 0.2f);
			}
			if(!playedHomeMusic) {
				if(!homeMusic.isPlaying) {
					homeMusic.Play();
					homeMusic.changeVolume(0);
				}
				homeMusic.changeVolume(homeMusic.volume + Game.dt * 0.2f);
				if(homeMusic.volume >= 1) {
					homeMusic.changeVolume(1);
					playedHomeMusic = true;
				}
			}
			break;
		}
	}

	void PlayWingSound() {

	}

	void PlayLandSound() {

	}

	void OnTriggerEnter2D(Collider2D other) 
	{
		// Only the first player is taken; later calls, including those from OnTriggerStay2D,
		// return early.
		if(!this.enabled || player != null) 
			return;
			
		if(other.CompareTag("Player")) {
			player = other.GetComponent<PlayerScript>();
			playerPos = player.transform.position;
			playerFirstPos = player.transform.position;
			playerFirstAngle = player.transform.eulerAngles.z;
			player.forceDisableControl = true;
			player.transform.position = new Vector3(player.transform.position.x, player.transform.position.y, 15);
			// Unparented so the dragon flies independently of whatever carried it.
			transform.parent = null;
			homeIslandBeginning.SetActive(false);
			homeIslandEnd.SetActive(true);
			CameraScript.forceCameraObject = transform;
		}
	}

	void OnTriggerStay2D(Collider2D other) {
		// Forwarding lets a player already inside the trigger be picked up once this component is
		// enabled.
		OnTriggerEnter2D(other);
	}
}

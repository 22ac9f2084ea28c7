/*
 * Drives a drifting dolphin that moves forward, surfaces and dives on a repeating cycle, and
 * carries swimming players who climb onto it. FixedUpdate steers and moves the body, fades the
 * detached splash sprites, derives the sprite's tint and scale from the dive cycle, then shifts
 * each rider by however far their spot on the dolphin moved. The trigger callbacks add and remove
 * riders through addPlayer and removePlayer, which keep three parallel lists index-aligned. The
 * dolphin removes itself and its splashes once it has no riders and has drifted far enough from
 * the camera.
 */
using System.Collections.Generic;
using UnityEngine;

public class Dolphin : MonoBehaviour {

	static Dolphin instance;
	TintScript tint;
	public TintScript[] splashes;
	public Transform sprite;
	float time;
	const float Period = 3;
	float period;
	
	const float Speed = 3;
	float speed;
	
	float maxDistance;
	
	int playerCount = 0;
	
	Interact interact;
	bool ing = false;
	bool turnLeft = false;
	
	bool playedSound = false;
	
	WelnoriaAudioSource audioSource;
	Rigidbody2D body;
	
	public List<PlayerScript> playersOnBoat;
	public List<Vector3> playersLastPosition;
	public List<Vector3> playersLastLocalPosition;

	void Start () {
		tint = sprite.GetComponent<TintScript>();
		// Speed and period are jittered per dolphin so a group does not move or surface in
		// lockstep.
		speed = Random.Range(Speed - 0.3f, Speed + 0.3f);
		period = Random.Range(Period - 1.2f, Period);
		for(int i = 0; i < splashes.Length; i++) {
			splashes[i].selfColor = new Color(1, 1, 1, 0);
			// Splashes are unparented so they stay where they were dropped while the dolphin swims
			// on; destroy() must remove them separately.
			splashes[i].transform.parent = null;
		}

		// Despawn threshold is the starting distance from the camera plus 10.
		maxDistance = Geometry.lengthOfVector3(transform.position - Camera.main.transform.position) + 10;
		
		interact = GetComponent<Interact>();
		audioSource = GetComponent<WelnoriaAudioSource>();
		body = GetComponent<Rigidbody2D>();
		playersOnBoat = new List<PlayerScript>();
		playersLastPosition = new List<Vector3>();
		playersLastLocalPosition = new List<Vector3>();
	}
	
	void FixedUpdate () {
		
		// While a player not on a boat keeps interacting, the dolphin turns at 90 degrees per
		// second; each new interaction flips the turning direction.
		if(interact.ing && interact.player != null && interact.player.onBoat == 0) {
			if(!ing) {
				ing = true;
				turnLeft = !turnLeft;
			}
			transform.Rotate(0, 0, ((turnLeft) ? 1 : -1) * Game.dtPhysics * 90);
		}
		else
			ing = false;
		
		body.MovePosition(body.position + Geometry.createVector2(transform.eulerAngles.z, Game.dtPhysics * speed));
		
		for(int i = 0; i < splashes.Length; i++) {
			if(splashes[i].selfColor.a > 0)
				splashes[i].selfColor = new Color(1, 1, 1, splashes[i].selfColor.a - 0.5f * Game.dtPhysics);
		}
		
		time += Game.dtPhysics;
		// time wraps every 2*period, and colorVariable below forms a triangle wave 0 → period → 0;
		// the surfacing sound is re-armed once per wrap.
		if(time >= period * 2) {
			time -= period * 2;
			playedSound = false;
		}
		float colorVariable = time;
		if(time > period) {
			colorVariable = 2 * period - time;
		}
		// Example with period 2.5: below 1.625 the sprite fades from dark and 25% alpha up to
		// full, up to 2.125 it is full but still underwater, and above 2.125 (time 2.125–2.875) it
		// breaks the surface.
		if(colorVariable < period * 0.65f) {
			float d = period * 0.65f;
			tint.selfColor = new Color(colorVariable / d, colorVariable / d, colorVariable / d, 0.25f + 0.75f * colorVariable / d);
			tint.inWater = true;
		}
		else if(colorVariable < period * 0.85f) {
			tint.selfColor = new Color(1, 1, 1, 1);
			tint.inWater = true;
		}
		else {
			if(!playedSound) {
				playedSound = true;
				audioSource.Play();
			}
			tint.selfColor = new Color(1, 1, 1, 1);
			tint.inWater = false;
			// While surfaced, every physics step drops a fully opaque splash at a random point 0.2
			// units away, which then fades at 0.5 alpha per second.
			TintScript splash = splashes[Random.Range(0,splashes.Length)];
			splash.selfColor = new Color(1,1,1,1);
			splash.transform.position = transform.position + Geometry.createVector3(Random.Range(0f, 360f), 0.2f);
		}
		if(playerCount > 0) {
			for(int i = 0; i < playersOnBoat.Count; i++) {
				if(playersOnBoat[i] != null && playersOnBoat[i].climbingLadder == null) {
					// Maps the rider's stored local position through the dolphin's new transform
					// and subtracts their stored world position, so riders follow both movement
					// and rotation.
					Vector3 toChange = transform.TransformPoint(playersLastLocalPosition[i]) - playersLastPosition[i];
					playersOnBoat[i].body.position += new Vector2(toChange.x, toChange.y);
				}
			}
			updatePlayerPositions();
		}
		
		if(playerCount <= 0 && Geometry.lengthOfVector3(transform.position - Camera.main.transform.position) > maxDistance) {
			destroy();
		}

		float targetScale = 1.2f;
		if(tint.inWater) {
			targetScale = 0.85f;
		}
		// Eases 5×dt of the gap toward the target each step, but once the stepped value would be 1
		// or more the scale jumps straight to the target.
		if( sprite.localScale.x + (targetScale - sprite.localScale.x) * Game.dtPhysics * 5 >= 1) {
			sprite.localScale = Vector3.one * targetScale;
		}
		else {
			sprite.localScale = Vector3.one * (sprite.localScale.x + (targetScale - sprite.localScale.x) * Game.dtPhysics * 5);
		}

	}
	
	void destroy() {
		for(int i = 0; i < splashes.Length; i++) {
			Destroy(splashes[i].gameObject);
		}
		Destroy(this.gameObject);
	}
	
	void OnTriggerEnter2D(Collider2D other) {
		if(other.name.Contains("Player")) {
			PlayerScript player = other.GetComponent<PlayerScript>();
			// Only swimming players not already aboard are taken on; the onIsland count rises here
			// and falls again in OnTriggerExit2D.
			if(player.swimming && !playersOnBoat.Contains(player)) {
				player.climbingLadder = null;
				player.onIsland++;
				player.onBoatOrLandHandler();
				addPlayer(player);
			}
			player = null;
		}
	}
	
	void OnTriggerStay2D(Collider2D other) {
		if(other.name.Contains("Player")) {
			other.GetComponent<PlayerScript>().onIslandPerFrameIncrement();
		}
	}
	
	void OnTriggerExit2D(Collider2D other) {
		if(other.name.Contains("Player")) {
			PlayerScript player = other.GetComponent<PlayerScript>();
			if(playersOnBoat.Contains(player)) {
				removePlayer(player);
				player.onIsland--;
				player.onBoatOrLandHandler();
			}
			player = null;
		}
	}
	
	void addPlayer(PlayerScript player) {
		playersOnBoat.Add(player);
		playersLastLocalPosition.Add(transform.InverseTransformPoint(player.body.position));
		playersLastPosition.Add(player.body.position);
		playerCount++;
	}
	
	/// <summary>
	/// Refreshes the stored local and world positions used next step; if every rider entry has
	/// become null, all three lists are replaced with empty ones.
	/// </summary>
	void updatePlayerPositions() {
		bool hasPlayer = false;
		for(int i = 0; i < playersOnBoat.Count; i++) {
			if(playersOnBoat[i] != null) {
				hasPlayer = true;
				playersLastLocalPosition[i] = transform.InverseTransformPoint(playersOnBoat[i].body.position);
				playersLastPosition[i] = playersOnBoat[i].body.position;
			}
		}
		if(!hasPlayer) {
			playersOnBoat = new List<PlayerScript>();
			playersLastPosition = new List<Vector3>();
			playersLastLocalPosition = new List<Vector3>();
		}
	}
	
	/// <summary>
	/// Removing at one index from all three lists keeps them aligned for the index-based loop in
	/// FixedUpdate.
	/// </summary>
	void removePlayer(PlayerScript player) {
		int index = playersOnBoat.IndexOf(player);
		if(index >= 0) {
			playersOnBoat.RemoveAt(index);
			playersLastPosition.RemoveAt(index);
			playersLastLocalPosition.RemoveAt(index);
		}
		playerCount--;
		updatePlayerPositions();
	}
}

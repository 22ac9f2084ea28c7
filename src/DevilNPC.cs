/*
 * Runs a devil NPC's appearance and exit. Alpha rises at 1 per second while beingBorn, then a
 * forced conversation starts. That happens either as soon as the devil is within 100 units of the
 * camera, or once a player walks into its trigger or presses interact inside it. When the NPC
 * reports forcedDone, the camera is released and the devil fades out and destroys itself. Each
 * frame the alpha is written to the six body-part tints, with random flicker if flashing is set.
 */
using UnityEngine;
using System.Collections.Generic;

public class DevilNPC : MonoBehaviour {
	private Person person;
	private List<TintScript> tints;
	public bool beingBorn;
	private bool dying;
	private float alpha = 0;
	public bool blurOn;
	public bool flashing;
	private NPC npc;
	public bool needPlayerToShowUp;
	private bool playerShowedUp = false;
	private PlayerScript player;
	public bool playerNeedsToInteract;
	private bool forceTalkCalled;
	// Use this for initialization
	void Start () {
		person = GetComponent<Person>();
		if (blurOn){
			SpriteEffect.make (Effect.Blur,gameObject,false,false,null,Vector3.up * 5,0.5f,false,false);
		}
		// All six parts start fully transparent and are shown only through alpha.
		tints = new List<TintScript>();
		tints.Add(person.body.GetComponent<TintScript>());
		tints.Add(person.eyes.GetComponent<TintScript>());
		tints.Add(person.armLeft.GetComponent<TintScript>());
		tints.Add(person.armRight.GetComponent<TintScript>());
		tints.Add(person.legLeft.GetComponent<TintScript>());
		tints.Add(person.legRight.GetComponent<TintScript>());
		for (int i=0;i<tints.Count;i++){
			tints[i].selfColor = new Color(tints[i].selfColor.r,tints[i].selfColor.g,tints[i].selfColor.b,0);
		}
		npc = GetComponent<NPC>();
		forceTalkCalled = false;
	}
	
	// Update is called once per frame
	void Update () {
		if (beingBorn){
			alpha += Game.dt*1;
			if (alpha >= 1){
				beingBorn = false;
				if (!needPlayerToShowUp){
					// just talk to player silently
					if (Geometry.lengthOfVector3(transform.position-Camera.main.transform.position)<100){
						forceTalkCalled = true;
						npc.forceTalk(null);
						CameraScript.forceCameraObject = transform;
					}
				}
			}
		}else if (dying){
			alpha -= Game.dt*1;
			if (alpha <= 0){
				// Only devils that did not wait for a player switch CircularWave off.
				if (!needPlayerToShowUp){
					CircularWave.isOn = false;
				}
				Destroy(gameObject);
			}
		}else{
			// check force talk
			if (!forceTalkCalled && !needPlayerToShowUp && Geometry.lengthOfVector3(transform.position-Camera.main.transform.position)<100){
				forceTalkCalled = true;
				npc.forceTalk(null);
				CameraScript.forceCameraObject = transform;
			}
			if (!forceTalkCalled && needPlayerToShowUp && playerShowedUp){
				forceTalkCalled = true;
				npc.forceTalk(player);
				CameraScript.forceCameraObject = transform;
			}
			if (npc.forcedDone){
				CameraScript.forceCameraObject = null;
				if (needPlayerToShowUp){
					// Devils that waited for a player also disable their NPC component for the
					// fade.
					npc.enabled = false;
				}
				dying = true;
			}
		}
		// Apply alpha
		if (flashing){
			for (int i=0;i<tints.Count;i++){
				tints[i].selfColor = new Color(tints[i].selfColor.r,tints[i].selfColor.g,tints[i].selfColor.b,alpha * Random.Range (0.5f,1));
			}
		}else{
			for (int i=0;i<tints.Count;i++){
				tints[i].selfColor = new Color(tints[i].selfColor.r,tints[i].selfColor.g,tints[i].selfColor.b,alpha);
			}
		}
	}


	void OnTriggerEnter2D (Collider2D other){
		// The player is caught on entry unless interaction is required. In that case
		// OnTriggerStay2D waits for the interact press.
		if (other.CompareTag("Player") && !playerNeedsToInteract) {
			playerShowedUp = true;
			player = other.GetComponent<PlayerScript>();
		}
	}

	void OnTriggerStay2D (Collider2D other){
		if (other.CompareTag("Player") && playerNeedsToInteract) {
			player = other.GetComponent<PlayerScript>();
			if (player.pressingInteract(GetComponent<Interact>(), false)){
				playerShowedUp = true;
			}
		}
	}

	public void ForceOnTriggerEnter2D(Collider2D other){
		OnTriggerEnter2D(other);
	}

	/// <summary>
	/// This clears beingBorn so fading starts at once. ForceDieAfterBeingBorn leaves beingBorn set,
	/// so the fade-in finishes first, because that branch is checked before dying.
	/// </summary>
	public void ForceDie(){
		beingBorn = false;
		dying = true;
	}

	public void ForceDieAfterBeingBorn(){
		dying = true;
	}
}

/*
 * On the first interaction, it flashes white and moves itself, player 0 and the camera by the same
 * offset onto the final island. It shows the lover depending on LOVE, sends end-game analytics,
 * detaches from its parent and grants the story achievement. Afterwards each frame fades homeMusic
 * by 0.2 per second and stops it once silent.
 */
using UnityEngine;
using System.Collections.Generic;

public class DevilFinal : MonoBehaviour {
	private Interact interact;
	private bool interacted;
	public Transform finalIsland;
	public GameObject lover;
	public WelnoriaAudioSource homeMusic;
	// Use this for initialization
	void Start () {
		interact = GetComponent<Interact>();
		interacted = false;
	}
	
	// Update is called once per frame
	void Update () {
		if (!interacted && interact.ed){
			interacted = true;
			CameraScript.flashColor(Color.white);
			// Teleport
				Vector3 from = transform.position;
				Vector3 to = finalIsland.position;
				// Keeping this z means only x and y change. Applying the same dif to the player
				// and camera preserves their positions relative to the devil.
				to.z = from.z;
				Vector3 dif = to-from;
				transform.position = to;
				Game.instance.players[0].transform.position += dif;
				Camera.main.transform.position += dif;
			// The lover appears only when LOVE is at least LOVE_MIN.
			lover.SetActive(LoveInterest.LOVE >= LoveInterest.LOVE_MIN);
			// Analytics for result of decisions regarding LOVE
				WelnoriaAnalytics.CustomEvent("endGame",new Dictionary<string,object>(){{"LOVE",LoveInterest.LOVE},{"numberOfKnownMagic",MagicMenu.numberOfKnownMagic()}});
				WelnoriaAnalytics.GameAnalyticsEvent("LOVE",LoveInterest.LOVE);
				WelnoriaAnalytics.GameAnalyticsEvent("numberOfKnownMagic",MagicMenu.numberOfKnownMagic());
			// EffectsParent update
				EffectsParent.instance.UpdateEffects();
			// Remove this script from parent
				transform.parent = null;
			Achievement.Get (Achievement.beatStory).Achieve(false);
		}
		if (interacted && homeMusic.volume>0){
			// From full volume, the fade takes 5 s of Game.dt.
			homeMusic.changeVolume(homeMusic.volume-Game.dt*0.2f);
			if (homeMusic.volume <= 0){
				homeMusic.Stop();
			}
		}
	}
}

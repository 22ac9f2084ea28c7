/*
 * Runs a dream sequence while enabled: it hides a collider and an NPC, flashes white and silences
 * listed audio, raises dream rocks one after another over 10 seconds, and turns the world black
 * and white as the first player climbs. Disabling restores the hidden objects and hides the rocks.
 */
using UnityEngine;

public class Dream3Controller : MonoBehaviour {

	public GameObject colliderToDisable, npcToDisable;
	public DreamRock[] rocks;

	float timer;
	const float period = 10;

	public WelnoriaAudioSource[] audiosToSilence;

	void OnEnable() {
		timer = 0;
		colliderToDisable.SetActive(false);
		npcToDisable.SetActive(false);
		CameraScript.flashColor(Color.white);
		foreach(WelnoriaAudioSource audio in audiosToSilence) {
			audio.Stop();
		}
	}

	void OnDisable() {
		colliderToDisable.SetActive(true);
		npcToDisable.SetActive(true);
		for(int i = 0; i < rocks.Length; i++) {
			rocks[i].gameObject.SetActive(false);
		}
		if(gameObject.activeSelf) {
			gameObject.SetActive(false);
		}
	}

	void Update () {
		timer += Game.dt;
		for(int i = 0; i < rocks.Length; i++) {
			DreamRock rock = rocks[i];
			// Staggers rocks evenly: with 4 rocks they appear at 0, 2.5, 5 and 7.5 seconds, and
			// each is initialized as it appears.
			if(!rock.gameObject.activeSelf && timer > period * i / rocks.Length) {
				rock.gameObject.SetActive(true);
				rock.Init();
			}
		}
		Transform player = Game.instance.players[0].transform;
		// Ratio follows the player's height above this object, full at 24.3 units, and stops
		// updating once it reaches 1.
		if(TintScript.blackAndWhiteRatio < 1)
			TintScript.blackAndWhiteRatio = Mathf.Clamp((player.position.y - transform.position.y) / 24.3f, 0, 1);

		foreach(WelnoriaAudioSource audio in audiosToSilence) {
			if(audio.isPlaying) {
				// Audio still playing fades at 0.5 per second and is stopped at zero.
				audio.changeVolume(audio.volume - Game.dt * 0.5f);
				if(audio.volume <= 0) {
					audio.Stop();
				}
			}
		}
	}
}

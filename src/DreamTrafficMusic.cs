/*
 * Sets dream traffic volume from the camera's distance while a dream is active: silent inside
 * minDistance, rising linearly to full at maxDistance, full beyond. With min 10 and max 30,
 * distance 20 gives 0.5.
 */
using UnityEngine;

public class DreamTrafficMusic : MonoBehaviour {

	public float minDistance, maxDistance;

	/// <summary>
	/// Static, so the last instance to start sets the source all instances use.
	/// </summary>
	public static WelnoriaAudioSource welnoriaAudioSource;

	void Start () {
		welnoriaAudioSource = GetComponent<WelnoriaAudioSource>();
	}
	
	void Update () {
		if(DreamsControl.isDreamActive) {
			float distance = Geometry.lengthOfVector3(transform.position - Camera.main.transform.position);
			if(distance < minDistance) {
				welnoriaAudioSource.changeVolume(0);
			}
			else if(distance < maxDistance) {
				welnoriaAudioSource.changeVolume((distance - minDistance) / (maxDistance - minDistance));
				if(!welnoriaAudioSource.isPlaying) {
					welnoriaAudioSource.Play();
				}
			}
			else {
				welnoriaAudioSource.changeVolume(1);
			}
		}
	}
}

/*
 * Labels the camera-zoom toggle in English or Turkish and flips Game.debugCameraZoomOff on each
 * press. CameraScript checks this flag before applying automatic or manual zoom.
 */
using UnityEngine;

public class ZoomOnOffButton : MonoBehaviour {

	WelnoriaButton button;

	void Start () {
		this.button = this.GetComponent<WelnoriaButton>();
	}

	void Update () {
		if (Game.lang == Lang.EN) {
			this.button.text.text = "Zooming: " + (Game.debugCameraZoomOff ? "Off" : "On");
		} else if (Game.lang == Lang.TR) {
			this.button.text.text = "Zum: " + (Game.debugCameraZoomOff ? "Kapalı" : "Açık");
		}

		if (this.button.pressed) {
			Game.debugCameraZoomOff = !Game.debugCameraZoomOff;
		}
	}
}

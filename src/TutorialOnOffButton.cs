/*
 * Labels the button-prompt setting in English or Turkish and flips Game.debugDisableTutorials on
 * each press. The choice is saved to PlayerPrefs as 1 or 0.
 */
using UnityEngine;

public class TutorialOnOffButton : MonoBehaviour {

	WelnoriaButton button;

	void Start () {
		this.button = this.GetComponent<WelnoriaButton>();
	}

	void Update () {
		if (Game.lang == Lang.EN) {
			this.button.text.text = "Button Prompts:\n" + (Game.debugDisableTutorials ? "Off" : "On");
		} else if (Game.lang == Lang.TR) {
			this.button.text.text = "Buton Göstergeleri:\n " + (Game.debugDisableTutorials ? "Kapalı" : "Açık");
		}

		if (this.button.pressed) {
			Game.debugDisableTutorials = !Game.debugDisableTutorials;
			PlayerPrefs.SetInt("debugDisableTutorials", Game.debugDisableTutorials ? 1 : 0);
		}
	}
}

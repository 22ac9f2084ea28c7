/*
 * Menu button that relabels itself by language each frame. When pressed, it clears the full-boat
 * and debug-resource flags and opens the customization menu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class StartDemoButton : MonoBehaviour {
	private WelnoriaButton button;
	public Text shortText;
	// Use this for initialization
	void Start () {
		button = GetComponent<WelnoriaButton>();
	}
	
	// Update is called once per frame
	void Update () {
		// Only EN and TR are handled; any other language keeps the current label.
		if (Game.lang == Lang.EN){
			button.text.text = "Demo Day";
		}else if (Game.lang == Lang.TR){
			button.text.text = "Demo Günü";
		}
		if (button.pressed){
			Game.fullBoatMode = false;
			Game.debugModeGetResources = false;
			MenuSceneHandler.instance.OpenCustomizationMenu();
		}
	}
}

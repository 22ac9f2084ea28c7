/*
 * Shows and sets the interface zoom, stored as a canvas width where a smaller width means a larger
 * UI. The label shows 80000 / width with integer division, so 800 reads 100% and 700 reads 114%.
 * In game, a press rescales the UI at once. Otherwise the width is only saved to PlayerPrefs and a
 * note explains that it applies in game. It only acts while the parent MenuHandler has
 * scriptEnabled set.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIZoomSetButton : MonoBehaviour {

	WelnoriaPosNegButton button;
	MenuHandler menu;

	public Text shortText;

	void Start () {
		this.menu = this.transform.parent.GetComponent<MenuHandler>();
		this.button = this.GetComponent<WelnoriaPosNegButton>();

		this.button.positiveButton.text.text = ">";
		this.button.negativeButton.text.text = "<";

		// Only a UICanvas loads canvasWidth; the main menu has none, so there the stored width is read.
		this.button.currentValue = UICanvas.instance != null ? UICanvas.canvasWidth : PlayerPrefs.GetInt("canvasWidth", 800);
	}

	void Update () {
		if (this.menu.scriptEnabled) {
			if (this.button.negativeButton.pressed || this.button.positiveButton.pressed) {
				if (UICanvas.instance != null) {
					UICanvas.instance.scaleUI(this.button.currentValue);
				} else {
					PlayerPrefs.SetInt("canvasWidth", this.button.currentValue);
					if (Game.lang == Lang.EN) {
						this.shortText.text = "Interface zoom is only applied in game. Can be set in game pause menu.";
					} else {
						this.shortText.text = "Arayüz yakınlığı sadece oyun içinde uygulanır. Oyun içindeyken durdurulunca menüden ayarlanabilir.";
					}
				}
			}

			if (Game.lang == Lang.EN) {
				this.button.text.text = "Interface Zoom:\n" + (80000 / this.button.currentValue) + "%";
			} else if (Game.lang == Lang.TR) {
				this.button.text.text = "Arayüz Yakınlığı:\n%" + (80000 / this.button.currentValue);
			}
		}
	}
}

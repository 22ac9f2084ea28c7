/*
 * Lets the static increasePressed and decreasePressed flags, set by other code, act as presses of
 * the on-screen time speed buttons. Each press adjusts Game's time speed up or down. isIncrease
 * picks the role, and Start registers the GameObject in the matching static field. The buttons
 * hide outside developer mode without a random map, or when UI-hiding flags are set.
 */
using UnityEngine;

public class TimeSpeedButton : MonoBehaviour {

	public static bool increasePressed, decreasePressed;

	public static GameObject increaseButton, decreaseButton;

	WelnoriaButton button;

	public bool isIncrease;

	bool keyPress;

	void Start () {
		this.button = this.GetComponent<WelnoriaButton>();
		if (this.isIncrease) {
			TimeSpeedButton.increaseButton = this.gameObject;
		} else {
			TimeSpeedButton.decreaseButton = this.gameObject;
		}
	}

	void Update () {
		this.button.hideButton = (!Game.developerMode && GameState.randomMap == null) || Game.timeSpeedButtonsHide || Game.makeUiAlphaZero;

		if (!this.button.hideButton) {
			if (this.isIncrease) {
				if (!this.button.pressed) {
					// keyPress holds last frame's flag, so a held key counts as a press only on
					// the frame it turns true.
					this.button.pressed = !this.keyPress && TimeSpeedButton.increasePressed;
				}
				if (!this.button.pressing) {
					this.button.pressing = TimeSpeedButton.increasePressed;
				}
				if (this.button.pressing && TimeSpeedButton.increasePressed) {
					// Makes the button show its held look even when the pointer is not over it.
					this.button.skipCalculation();
				}
				this.keyPress = TimeSpeedButton.increasePressed;
			} else {
				if (!this.button.pressed) {
					this.button.pressed = !this.keyPress && TimeSpeedButton.decreasePressed;
				}
				if (!this.button.pressing) {
					this.button.pressing = TimeSpeedButton.decreasePressed;
				}
				if (this.button.pressing && TimeSpeedButton.decreasePressed) {
					this.button.skipCalculation();
				}
				this.keyPress = TimeSpeedButton.decreasePressed;
			}

			if (this.button.pressed) {
				if (this.isIncrease) {
					Game.timeSpeedIncrease(false);
				} else {
					Game.timeSpeedDecrease();
				}
			}
		}
	}
}

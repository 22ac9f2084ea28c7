/*
 * Holds an integer setting driven by two WelnoriaButtons. Each press frame moves currentValue by
 * increaseValue, and the result is then wrapped or clamped to [minValue, maxValue].
 */
using UnityEngine;
using UnityEngine.UI;

public class WelnoriaPosNegButton : MonoBehaviour {

	public Text text;

	public int minValue = 1;
	public int maxValue = 4;
	public int currentValue = 1;
	public int increaseValue = 1;

	public WelnoriaButton negativeButton;
	public WelnoriaButton positiveButton;

	public bool loop;
	public bool lastPressedIncrease;

	void Start () {
		this.lastPressedIncrease = true;
	}

	void Update () {
		if (this.negativeButton.pressed) {
			this.lastPressedIncrease = false;
			this.currentValue -= this.increaseValue;
		}
		if (this.positiveButton.pressed) {
			this.lastPressedIncrease = true;
			this.currentValue += this.increaseValue;
		}

		// With loop, leaving either end jumps to the other end, not by the overshoot. With min 1
		// and max 4, 4 + 1 becomes 1 when looping and 4 otherwise.
		if (this.currentValue < this.minValue) {
			if (this.loop) {
				this.currentValue = this.maxValue;
			} else {
				this.currentValue = this.minValue;
			}
		} else if (this.currentValue > this.maxValue) {
			if (this.loop) {
				this.currentValue = this.minValue;
			} else {
				this.currentValue = this.maxValue;
			}
		}
	}
}

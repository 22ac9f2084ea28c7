/*
 * Links a plus/minus button pair to one of four WelnoriaAudioSource volume channels, chosen by
 * type. Start turns the channel's volume into the button's integer step. Each press turns the step
 * back into a volume. The label shows the level as a percentage in English or Turkish. It only
 * acts while the parent MenuHandler has scriptEnabled set.
 */
using UnityEngine;

public class VolumeSliderButton : MonoBehaviour {

	public VolumeSlider type;

	WelnoriaPosNegButton button;
	MenuHandler menu;

	void Start () {
		this.menu = this.transform.parent.GetComponent<MenuHandler>();
		this.button = this.GetComponent<WelnoriaPosNegButton>();

		this.button.positiveButton.text.text = "+";
		this.button.negativeButton.text.text = "-";

		switch (this.type) {
			case VolumeSlider.Master:
				// Rounds to the nearest step, so with maxValue 10 a volume of 0.73 becomes step 7.
				this.button.currentValue = Mathf.RoundToInt(WelnoriaAudioSource.masterVolume * this.button.maxValue);
				break;
			case VolumeSlider.Effect:
				this.button.currentValue = Mathf.RoundToInt(WelnoriaAudioSource.sfxVolume * this.button.maxValue);
				break;
			case VolumeSlider.Ambient:
				this.button.currentValue = Mathf.RoundToInt(WelnoriaAudioSource.ambientVolume * this.button.maxValue);
				break;
			case VolumeSlider.Music:
				this.button.currentValue = Mathf.RoundToInt(WelnoriaAudioSource.musicVolume * this.button.maxValue);
				break;
		}
	}

	void Update () {
		if (this.menu.scriptEnabled) {
			// Both presses only write the step back to the channel. The step itself is changed by
			// WelnoriaPosNegButton.
			if (this.button.negativeButton.pressed) {
				this.setVolume();
			}
			if (this.button.positiveButton.pressed) {
				this.setVolume();
			}

			if (Game.lang == Lang.EN) {
				switch (this.type) {
					case VolumeSlider.Master:
						this.button.text.text = "Master Volume:\n";
						break;
					case VolumeSlider.Effect:
						this.button.text.text = "Effect Volume:\n";
						break;
					case VolumeSlider.Ambient:
						this.button.text.text = "Ambient Volume:\n";
						break;
					case VolumeSlider.Music:
						this.button.text.text = "Music Volume:\n";
						break;
				}
				// For example, step 3 of maxValue 4 reads 75%.
				this.button.text.text += Mathf.RoundToInt(100 * this.button.currentValue / this.button.maxValue) + "%";
			} else if (Game.lang == Lang.TR) {
				switch (this.type) {
					case VolumeSlider.Master:
						this.button.text.text = "Master Düzeyi:\n";
						break;
					case VolumeSlider.Effect:
						this.button.text.text = "Efekt Düzeyi:\n";
						break;
					case VolumeSlider.Ambient:
						this.button.text.text = "Arkaplan Düzeyi:\n";
						break;
					case VolumeSlider.Music:
						this.button.text.text = "Müzik Düzeyi:\n";
						break;
				}
				this.button.text.text += "%" + Mathf.RoundToInt(100f * this.button.currentValue / this.button.maxValue);
			}
		}
	}

	void setVolume () {
		switch (this.type) {
			case VolumeSlider.Master:
				// The 1f forces float division, since with ints alone 3 / 4 would give 0.
				WelnoriaAudioSource.masterVolume = 1f * this.button.currentValue / this.button.maxValue;
				break;
			case VolumeSlider.Effect:
				WelnoriaAudioSource.sfxVolume = 1f * this.button.currentValue / this.button.maxValue;
				break;
			case VolumeSlider.Ambient:
				WelnoriaAudioSource.ambientVolume = 1f * this.button.currentValue / this.button.maxValue;
				break;
			case VolumeSlider.Music:
				WelnoriaAudioSource.musicVolume = 1f * this.button.currentValue / this.button.maxValue;
				break;
		}
	}

	/// <summary>
	/// Selects which WelnoriaAudioSource volume the button reads and writes.
	/// </summary>
	public enum VolumeSlider {
		Master,
		Effect,
		Ambient,
		Music
	}
}

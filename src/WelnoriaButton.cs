/*
 * Runs an animated UI button. Each frame it decides whether the pointer is over it, or for menu
 * buttons uses the externally set menuButtonOver. It then picks a target alpha and scale for the
 * normal, hover or held state and eases toward it with a cubic ease-out. For non-menu buttons,
 * pressed and pressing come from Game.mouseDown and Game.mouse while over; menu buttons leave them
 * to other scripts. Hiding, or the title animation for non-menu buttons, drives alpha and scale to
 * zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class WelnoriaButton : MonoBehaviour {

	public bool soundDark;

	public Image image;
	public Text text;

	/// <summary>
	/// These are multipliers on the normal alpha and scale for the hover and held states.
	/// </summary>
	public float overAlpha = 1.5f;
	public float pressAlpha = 2f;

	public float overScale = 1.1f;
	public float pressScale = 1.2f;

	public bool menuButton;

	public bool mouseOver;

	public bool over;
	public bool menuButtonOver;

	float normalAlpha;
	/// <summary>
	/// Both are captured in Awake from the configured look, and the scale uses only the x
	/// component.
	/// </summary>
	float normalScale;

	[SerializeField]
	private bool _pressed;
	/// <summary>
	/// Each assignment of true plays the press sound, quieter for soundDark buttons, while false is
	/// silent.
	/// </summary>
	public bool pressed {
		get {
			return this._pressed;
		} set {
			this._pressed = value;
			if (value) {
				if (this.soundDark) {
					WelnoriaAudioSource.PlayInstance(AudioResources.instance.buttonPressLight, AudioType.Effect, null, 0.3f);
				} else {
					WelnoriaAudioSource.PlayInstance(AudioResources.instance.buttonPress, AudioType.Effect, null, 0.6f);
				}
			}
		}
	}
	public bool pressing;

	/// <summary>
	/// This is a one-frame override set by skipCalculation. The next Update takes its look from
	/// pressing alone and skips the pointer test, leaving over true.
	/// </summary>
	bool skipCalc;

	float alpha;
	float scale;

	public bool useTheseStrings;

	public string titleEN;
	public string titleTR;

	public bool hideButton;
	bool hideButtonOld;

	float easingTimer;
	/// <summary>
	/// The easing runs from alphaFirst and scaleFirst to the current targets over easingPeriod.
	/// </summary>
	float easingPeriod = EasingPeriod, alphaFirst, scaleFirst;
	const float EasingPeriod = 0.5f;

	void OnValidate () {
		// In the editor this takes the Text of the child transforms. With several children, the
		// last child's Text, or null, wins.
		foreach (Transform child in this.transform) {
			this.text = child.GetComponent<Text>();
		}
	}

	void Awake () {
		this.image = this.GetComponent<Image>();
		this.normalScale = this.transform.localScale.x;
		this.normalAlpha = this.image.color.a;
		this.scale = this.normalScale;
		this.alpha = this.normalAlpha;
		// Starts at scale zero. Because easingTimer begins below the 0.5 s period with alphaFirst
		// and scaleFirst at 0, the first frames grow the button to its target.
		this.transform.localScale = Vector3.zero;
	}

	void Update () {
		float alphaOld = this.alpha, scaleOld = this.scale;
		// Image and text alpha drop to zero at once, while scale eases down to zero.
		if ((!this.menuButton && TitleAnim.isOn) || this.hideButton) {
			this.image.color = new Color(this.image.color.r, this.image.color.g, this.image.color.b, 0f);
			if (this.text != null) {
				this.text.color = new Color(this.text.color.r, this.text.color.g, this.text.color.b, 0f);
			}
			this.alpha = 0f;
			this.scale = 0f;
		} else {
			if (this.text != null) {
				this.text.color = new Color(this.text.color.r, this.text.color.g, this.text.color.b, 1f);
				if (this.useTheseStrings) {
					if (Game.lang == Lang.EN) {
						this.text.text = this.titleEN;
					} else if (Game.lang == Lang.TR) {
						this.text.text = this.titleTR;
					}
				}
			}

			this.over = true;

			if (this.skipCalc) {
				this.skipCalc = false;
				if (this.pressing) {
					this.alpha = this.normalAlpha * this.pressAlpha;
					this.scale = this.normalScale * this.pressScale;
				} else {
					this.alpha = this.normalAlpha;
					this.scale = this.normalScale;
				}
			} else {
				// The pointer is tested only while the application has focus.
				this.mouseOver = (Game.applicationFocused && MousePosition.isOnUIElement(this.image.rectTransform, 1f));

				this.over = (!this.menuButton && this.mouseOver) || (this.menuButton && this.menuButtonOver);

				if (!this.over) {
					this.alpha = this.normalAlpha;
					this.scale = this.normalScale;
				} else if (this.pressing) {
					this.alpha = this.normalAlpha * this.pressAlpha;
					this.scale = this.normalScale * this.pressScale;
				} else {
					this.alpha = this.normalAlpha * this.overAlpha;
					this.scale = this.normalScale * this.overScale;
				}

				if (this.over) {
					MousePosition.uiPress = true;
				}
			}

			if (!this.menuButton) {
				this.pressed = this.over && Game.mouseDown;
				this.pressing = this.over && Game.mouse;
			}
		}

		// A new target, or a change of hideButton, restarts easing from the displayed alpha and
		// scale. The period is 0.2 s per unit of scale change, capped at 0.5 s, so going from 1 to
		// 1.1 takes 0.02 s. Growing above normal scale plays a sound.
		if (this.alpha != alphaOld || this.scale != scaleOld || this.hideButton != this.hideButtonOld) {
			this.easingTimer = 0f;
			this.alphaFirst = this.image.color.a;
			this.scaleFirst = this.transform.localScale.x;
			this.easingPeriod = Mathf.Min(Mathf.Abs(this.scale - this.scaleFirst) * 0.2f, EasingPeriod);
			if (this.scale > this.normalScale) {
				if (this.soundDark) {
					WelnoriaAudioSource.PlayInstance(AudioResources.instance.buttonPressDark, AudioType.Effect, null, 0.2f, 0.5f);
				} else {
					WelnoriaAudioSource.PlayInstance(AudioResources.instance.buttonPressDark, AudioType.Effect, null, 0.2f, 0.5f);
				}
			}
		}
		if (this.easingTimer < this.easingPeriod) {
			this.easingTimer += Time.deltaTime;
			// On the last step it snaps exactly onto the targets.
			if (this.easingTimer >= this.easingPeriod) {
				this.image.color = new Color(this.image.color.r, this.image.color.g, this.image.color.b, this.alpha);
				this.transform.localScale = Vector3.one * this.scale;
			} else {
				this.image.color = new Color(this.image.color.r, this.image.color.g, this.image.color.b, Easing.CubicEaseOut(this.easingTimer, this.alphaFirst, this.alpha-this.alphaFirst, this.easingPeriod));
				this.transform.localScale = Vector3.one * Easing.CubicEaseOut(this.easingTimer, this.scaleFirst, this.scale-this.scaleFirst, this.easingPeriod);
			}
		}

		this.hideButtonOld = this.hideButton;
	}

	public void skipCalculation () {
		this.skipCalc = true;
	}

	public bool pressable () {
		return !this.hideButton;
	}

}

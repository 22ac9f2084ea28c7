/*
 * Plays a five-second intro animation, then loads build scene 1. Start saves the global
 * SpriteEffect settings and attaches blur and RGB-split effects to this object. Update drives
 * everything from one elapsed-time counter: it scales the logo and the effect strengths, fades in
 * a tinted overlay, and finally removes the effects, restores the saved settings and switches
 * scenes. A submit, cancel or joystick-start press jumps the counter to the end.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class EvrazoLogo : MonoBehaviour {
	float timeCounter = 0;
	float secretBlurConst = 30f;
	float secretRgbSplitConst = 100f;

	float rgbSplitConst;
	float blurConst;
	int blurSpriteCount;

	public Renderer fadeInRenderer;
	public Renderer effectRenderer;
	public Transform logoBlur;
	public Camera cameraFadeIn;
	public Camera cameraEffect;
	Vector3 effectRendererScale;
	public const float lifeTime = 3.1f;
	public const float tailTime = 1.9f;

	void Awake (){
		Screen.orientation = ScreenOrientation.LandscapeLeft;
		GameState.GlobalLoad(this);
		Game.OSX = "";
		InputStr.AddOS();
	}

	void Start (){
		// SpriteEffect values are global and Update overwrites them every frame, so the originals
		// are kept here and restored before the scene changes.
		rgbSplitConst = SpriteEffect.rgbSplitConst;
		blurConst = SpriteEffect.blurConst;
		blurSpriteCount = SpriteEffect.blurSpriteCount;

		// Raised before the effects are made; the saved count is put back at exit.
		SpriteEffect.blurSpriteCount = 100;
		
		SpriteEffect.make (Effect.Blur, gameObject, true, false);
		SpriteEffect.make (Effect.RGBSplit, gameObject, true, false);
		effectRendererScale = effectRenderer.transform.localScale;
		logoBlur.localScale = new Vector3(0,0,0);
	}

	void Update () {
		timeCounter += Time.deltaTime;

		// Effect phases: the logo grows under heavy split from 0 to 1.6 s, jitters randomly until
		// 1.7 s, blur eases off until 1.9 s, split eases off until 2.1 s, and after that both are
		// zero.
		if (timeCounter<1.6f){
			transform.localScale = Vector3.one*Easing.CircEaseIn(timeCounter,0,1,1.6f);

			SpriteEffect.rgbSplitConst = rgbSplitConst*secretRgbSplitConst*Easing.CircEaseIn(timeCounter,15,-14,1.6f);
			SpriteEffect.blurConst = blurConst* secretBlurConst;
		} else if (timeCounter<1.7f){
			transform.localScale = Vector3.one*Random.Range(0.9f, 1.1f);
			SpriteEffect.rgbSplitConst = rgbSplitConst*secretRgbSplitConst*Random.Range(0.5f, 1.5f);
			SpriteEffect.blurConst = blurConst*secretBlurConst*Random.Range(0.8f, 1.2f);
		} else if (timeCounter<1.9f){
			transform.localScale = Vector3.one;
			SpriteEffect.rgbSplitConst = rgbSplitConst*secretRgbSplitConst;
			SpriteEffect.blurConst = blurConst* secretBlurConst*Easing.CircEaseOut(timeCounter-1.7f,1,-1,0.2f);
		} else if (timeCounter<2.1f){
			transform.localScale = Vector3.one;
			SpriteEffect.rgbSplitConst = rgbSplitConst*secretRgbSplitConst*Easing.CircEaseOut(timeCounter-1.9f,1,-1,0.2f);
			SpriteEffect.blurConst = 0;
		} else {
			transform.localScale = Vector3.one;
			SpriteEffect.rgbSplitConst = 0;
			SpriteEffect.blurConst = 0;
		}

		if (timeCounter<2.1f){
			fadeInRenderer.material.SetColor("_TintColor", new Color(1,1,1,0));
		} else if (timeCounter<3.525f){
			// The time argument is 0 at 2.1 s (2.1 − 3.1 + 1), so the overlay starts transparent.
			// The blur sprite scales with the same alpha and keeps its last size once this branch
			// ends.
			float alpha = Easing.Linear(timeCounter-lifeTime+1f, 0, 1, 2.425f);
			fadeInRenderer.material.SetColor("_TintColor", new Color(1,1,1,alpha));
			logoBlur.localScale = new Vector3(1,1,1)*alpha*35;
		} else {
			fadeInRenderer.material.SetColor("_TintColor", new Color(1,1,1,1));
		}

		if (timeCounter>5){
			SpriteEffect.destroy(Effect.Blur, gameObject);
			SpriteEffect.destroy(Effect.RGBSplit, gameObject);
			SpriteEffect.blurSpriteCount = blurSpriteCount;
			SpriteEffect.rgbSplitConst = rgbSplitConst;
			SpriteEffect.blurConst = blurConst;
			SceneManager.LoadScene(1);
		}

		if ( Input.GetButtonDown(InputStr.Submit) || Input.GetButtonDown(InputStr.Cancel) || Input.GetButtonDown(InputStr.StartJoystick) ) {
			// The check above needs strictly more than 5, so the skip takes effect on the next
			// frame, once deltaTime has been added.
			timeCounter = 5;
		}
	}
}

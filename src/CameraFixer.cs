/*
 * Scales the camera's orthographic size so the visible width matches a 16:9 landscape view on any
 * aspect ratio. The stored size is reapplied whenever the screen resolution changes.
 */
using UnityEngine;

public class CameraFixer : MonoBehaviour {

	public static CameraFixer instance;

	const float cameraRatio = 9f / 16f;

	float _orthographicSize;
	public float orthographicSize {
		get {
			return this._orthographicSize;
		} set {
			this._orthographicSize = value;
			// For example, a stored size of 5 on a 1024x768 screen gives 5 × 0.75 / 0.5625 ≈ 6.67,
			// while on a 16:9 screen it stays 5.
			GetComponent<Camera>().orthographicSize = this._orthographicSize * ((float) Screen.height / Screen.width) / cameraRatio;
		}
	}

	int screenHeight;
	int screenWidth;

	void Awake () {
		CameraFixer.instance = this;
		this.orthographicSize = GetComponent<Camera>().orthographicSize;
		this.screenHeight = Screen.height;
		this.screenWidth = Screen.width;
	}

	void Update () {
		if (Screen.height != this.screenHeight || Screen.width != this.screenWidth) {
			this.orthographicSize = this._orthographicSize;
			this.screenHeight = Screen.height;
			this.screenWidth = Screen.width;
		}
	}
}

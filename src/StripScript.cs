/*
 * Moves a pooled colored strip across the view: each enable picks a color, a size, a start point
 * left of the camera and an end height, and Update slides it toward a point right of the camera
 * over 2–3 seconds before deactivating it.
 */
using UnityEngine;

public class StripScript : MonoBehaviour {
	ColorPicker colorPicker;
	float timer;
	const float PeriodMax = 3;
	const float PeriodMin = 2;
	float period;
	Vector3 beginPos;
	float endY;
	public float xOffset;
	public float yOffset;

	void OnEnable() {
		colorPicker = GetComponent<ColorPicker>();
		colorPicker.color = (Clr)Random.Range(0, 30);
		colorPicker.ForceOnValidate();
		beginPos = new Vector3(Camera.main.transform.position.x - xOffset, Camera.main.transform.position.y + Random.Range(-yOffset, yOffset), -5);
		endY = Camera.main.transform.position.y + Random.Range(-yOffset, yOffset);
		transform.position = beginPos;
		timer = 0;
		period = Random.Range (PeriodMin, PeriodMax);
		transform.localScale = new Vector3(Random.Range(3f, 7f), 0.5f + Random.value, 1);

		// In any final-island state the strip is four times larger and starts a further xOffset to
		// the left.
		if (FinalIslandManager.state != FinalIslandManager.State.none) {
			transform.localScale = 4 * transform.localScale;
			beginPos -= Vector3.right * xOffset;
			transform.position = beginPos;
		}
	}

	void Update() {
		timer += Game.dt;
		if (timer > period) {
			gameObject.SetActive(false);
		}

		else {
			// End x follows the camera each frame while beginPos stays fixed, so camera motion
			// changes the path.
			Vector3 endPos = new Vector3(Camera.main.transform.position.x + xOffset, endY, -5);

			transform.position = beginPos + (endPos - beginPos) * Easing.Linear (timer, 0, 1, period);
		}
	}
}

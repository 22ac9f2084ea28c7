using UnityEngine;
using UnityEngine.UI;

public class TextWaveAnim : MonoBehaviour {
	static float shadowPeriod = 2;

	void Start () {
		
	}

	/// <summary>
	/// This is the same wave as the WelnoriaUI text, but it uses its own static period. Changing
	/// WelnoriaUI.shadowPeriod does not move it, and localPosition is overwritten every frame.
	/// </summary>
	void Update () {
		{
			float x = Game.time % (shadowPeriod * 2) > shadowPeriod ? shadowPeriod * 2 - Game.time % (shadowPeriod * 2) : Game.time % (shadowPeriod * 2);
			float y = (Game.time + shadowPeriod / 2) % (shadowPeriod * 2) > shadowPeriod ? shadowPeriod * 2 - (Game.time + shadowPeriod / 2) % (shadowPeriod * 2) : (Game.time + shadowPeriod / 2) % (shadowPeriod * 2);
			transform.localPosition = new Vector3 (-1 - x, 1 + y, 0);
		}
	}
}

/*
 * Distorts one wall piece according to player 0's distance. The farther the player, the more
 * transparent, rotated, enlarged and displaced the piece becomes, with a small timed wobble on the
 * displacement. The static alpha multiplies the visibility of every piece. DemoWhite lowers it to
 * fade all walls together, and once it reaches 0 the pieces stop updating.
 */
using UnityEngine;

public class DemoWall : MonoBehaviour {
	private TintScript tint;
	private TintScript tintParent;
	private float angle;
	private Vector3 dislocation;
	private float scale;
	private float waveyOffset;
	public static float alpha = 1;
	// Use this for initialization
	void Start () {
		angle = Random.Range (-180f,180f);
		scale = Random.Range (1f,3f);
		tint = GetComponent<TintScript>();
		tintParent = transform.parent.GetComponent<TintScript>();
		GetComponent<WelnoriaColorChanger>().period*=Random.Range(0.8f,1.2f);
		dislocation = new Vector3(Random.Range (-1f,1f),Random.Range (-1f,1f),0);
		waveyOffset = Random.value;
		// The static value persists across scene loads, so each piece resets it to full on start.
		alpha = 1;
	}
	
	// Update is called once per frame
	void Update () {
		if (alpha > 0){
			float length = Geometry.lengthOfVector3Cheap(Game.instance.players[0].transform.position-transform.position);
			float tintRatio = ratio (length,15,3);
			float angleRatio = ratio (length,25,0);
			float scaleRatio = ratio (length,15,5);
			float time = Game.time+waveyOffset;
			// This is a triangle wave with a 2 s period: it rises from 0 to 1 during one second,
			// then falls back during the next.
			float timeRatio = (time%2>1? 1-time%1 : time%1);
			// Displacement is zero within 2 units, full beyond 5, and pulses between 0.8 and 1.2
			// of that.
			float dislocationRatio = ratio (length,5,2) * (0.8f + 0.4f*timeRatio);
			// The piece is fully opaque within 3 units and invisible beyond 15, times the shared
			// alpha.
			tint.selfColor = new Color(tint.selfColor.r,tint.selfColor.g,tint.selfColor.b,(1-tintRatio)*alpha);
			// The parent is held at a tenth of the shared alpha.
			tintParent.selfColor = new Color(tintParent.selfColor.r,tintParent.selfColor.g,tintParent.selfColor.b,alpha*0.1f);
			transform.localEulerAngles = Vector3.forward * angleRatio * angle;
			transform.position = transform.parent.position + dislocation * dislocationRatio;
			transform.localScale = Vector3.one + scaleRatio * (scale-1) * Vector3.one;
		}
	}

	/// <summary>
	/// This maps length linearly onto 0 to 1 between minValue and maxValue and clamps outside that
	/// range. For example, ratio(9,15,3) gives 0.5.
	/// </summary>
	float ratio(float length, float maxValue, float minValue){
		if (length>maxValue){
			return 1;
		}
		if (length<minValue){
			return 0;
		}
		return (length-minValue)/(maxValue-minValue);
	}
}

/*
 * Pins the object to the mouse each frame. When onBoatOrLandHandler is called, the sprite turns
 * red for a positive onBoat count, yellow for island only, and blue otherwise.
 */
using UnityEngine;

public class SnapToMouse : MonoBehaviour {

	public int onBoat;
	public int onIsland;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		transform.position = MousePosition.get;	
	}

	public void onBoatOrLandHandler() {
		if (onBoat > 0 || onIsland > 0) {
			if (onBoat > 0) {
				GetComponent<SpriteRenderer>().color = Color.red;
			}
			else{
				GetComponent<SpriteRenderer>().color = Color.yellow;
			}
		}
		else {
			GetComponent<SpriteRenderer>().color = Color.blue;
		}
	}
}

/*
 * Runs a drifting derelict boat. Start gives each body part a random colour, shows fruit with a
 * chance scaled by player count, and drops about half of the pickups. Update removes the boat once
 * nobody is aboard and it has drifted past its distance limit from the camera. It also animates
 * the outline sprites: they grow, wrap back to the minimum scale, wobble in tiny circles and fade.
 * FixedUpdate moves the rigidbody with the wind.
 */
using UnityEngine;

public class DeadBoat : MonoBehaviour {
	Rigidbody2D body;
	public GameObject[] fruits;
	float maxDistance;
	public OnIslandScript onIslandScript;
	public TintScript[] bodyParts;
	public GameObject[] itemsToPickUp;
	public TintScript[] outlines;
	private const float OutlineMinScale = 0.8f;
	public const float OutlineMaxScaleNormally = 1.1f;
	public static float OutlineMaxScale = 1.1f;
	private const float OutlineSpeed = 0.2f;
	private const float OutlinePositionCirclingOffset = 0.003f;
	private const float OutlinePositionMovingVectorOffset = 0.1f;
	private const float OutlineMaxAlpha = 1;
	// Use this for initialization
	void Start () {
		body = GetComponent<Rigidbody2D>();
		// The removal distance is the starting camera distance plus 10 units.
		maxDistance = Geometry.lengthOfVector3 (transform.position-Camera.main.transform.position)+10;
		// Select colors for body parts
		foreach (TintScript tinter in bodyParts){
			// A random integer from 0 to 19 is cast to Clr for each part.
			Color c = Colorr.read((Clr) Random.Range(0,20));
			tinter.selfColor = c;
			tinter.GetComponent<SpriteRenderer>().color = c;
		}
		foreach(GameObject fruit in fruits){
			// The chance is 0.3 per player, so with 4 players (1.2) every fruit is shown.
			fruit.SetActive (Random.value<0.3f*Game.noOfPlayers);
		}
		foreach(GameObject item in itemsToPickUp){
			if (Random.value<0.5f){
				Destroy(item);
			}
		}
		for (int i=0;i<outlines.Length;i++){
			// The outlines start at staggered scales. With the default constants, each step is
			// 0.1: 0.9, 0.8, 0.7 and so on.
			outlines[i].transform.localScale = Vector3.one * (0.9f - i*(OutlineMaxScale-OutlineMinScale)/3);
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Destroy self
		if (onIslandScript.playersOnBoat.Count<=0){
			if (Geometry.lengthOfVector3(transform.position-Camera.main.transform.position)>maxDistance){
				Destroy(gameObject);
			}
		}
		for (int i=0;i<outlines.Length;i++){
			outlines[i].transform.localScale += Vector3.one * Game.dt * OutlineSpeed;
			if (outlines[i].transform.localScale.x >= OutlineMaxScale){
				// Subtracting the 0.3 range wraps, for example, 1.12 back to 0.82, so the growth
				// loops.
				outlines[i].transform.localScale -= Vector3.one * (OutlineMaxScale-OutlineMinScale);
			}
			// The angle is derived from scale, with even and odd indices turning opposite ways, so
			// each outline circles a 0.003 radius as it grows.
			outlines[i].transform.localPosition = Geometry.createVector3((i%2==0?1:-1)*(i+1)*360*outlines[i].transform.localScale.x/(OutlineMaxScale-OutlineMinScale),OutlinePositionCirclingOffset) +
				Vector3.forward * outlines[i].transform.localPosition.z;
			// Alpha falls linearly from 1 at minimum scale to 0 at maximum, scaled by a random 0.5
			// to 1 flicker.
			outlines[i].selfColor = new Color(1,1,1,Easing.Linear(outlines[i].transform.localScale.x-OutlineMinScale,1,-1,1f*(OutlineMaxScale-OutlineMinScale)) * Random.Range (0.5f,1));
		}
	}

	void FixedUpdate(){
		Vector3 push = Game.instance.windVector * Game.dtPhysics;
		body.MovePosition(body.position + new Vector2(push.x,push.y));
	}
}

/*
 * Grows a soul island in, waits while players are near, then shrinks it away. Start registers it
 * as the boat's objectThatDisablesBoatControl. While BeingBorn, the fade-in effect scales up with
 * screen shake, raising the island and soul circle alpha as the effect fades. At lossy scale 25 it
 * turns solid, enables OnIslandScript and enableObject, and flashes white. Once no player is
 * within 11 units, it shrinks and fades until destroyed.
 */
using UnityEngine;

public class SoulIsland : MonoBehaviour {

	private TintScript tint;
	private TintScript tintFadeInEffect;
	public Transform fadeInEffect;
	public SoulCircle soulCircle;
	public GameObject enableObject;

	private const float minScale = 0;
	private const float maxScale = 25;
	private const float fluctuatingScale = 1;
	private const float fluctuatingTime = 4;

	public State state;
	private float scaleTimer;

    private const float MinDistanceToDestroy = 11;

	public enum State {
		BeingBorn,
		Waiting,
		Moving
	}

	// Use this for initialization
	void Start () {
		transform.eulerAngles += Vector3.forward *360 * Random.value;
		tint = GetComponent<TintScript>();
		tintFadeInEffect = fadeInEffect.GetComponent<TintScript>();
		tint.selfColor = new Color(tint.selfColor.r, tint.selfColor.g, tint.selfColor.b, 0);
		state = State.BeingBorn;
		fadeInEffect.localScale = new Vector3(minScale, minScale, 1);
		BoatScript.instance.objectThatDisablesBoatControl = transform;
		soulCircle.alpha = 0;
	}
	
	// Update is called once per frame
	void Update () {
		switch (state) {
			case State.BeingBorn:
				CameraScript.AddScreenShake(0.2f, 0.2f);
				// Growth is divided by the island's x scale; an island at scale 5 adds 0.4 local
				// scale per unit of dt. The alpha is the effect's lossy scale over 25.
				fadeInEffect.localScale += new Vector3(1, 1, 0)*Game.dt*2/transform.localScale.x;
				tint.selfColor = new Color(tint.selfColor.r, tint.selfColor.g, tint.selfColor.b, fadeInEffect.lossyScale.x/maxScale);
				soulCircle.alpha = tint.selfColor.a;
				tintFadeInEffect.selfColor = new Color(tintFadeInEffect.selfColor.r, tintFadeInEffect.selfColor.g, tintFadeInEffect.selfColor.b, 1 - tint.selfColor.a);

				if (fadeInEffect.lossyScale.x >= maxScale) {
					state = State.Waiting;
					tint.inWater = false;
					tint.selfColor = new Color(tint.selfColor.r, tint.selfColor.g, tint.selfColor.b, 1);
					soulCircle.alpha = 1;
					GetComponent<OnIslandScript>().enabled = true;
					enableObject.SetActive(true);
					CameraScript.flashColor(Color.white);
					tintFadeInEffect.selfColor = new Color(tintFadeInEffect.selfColor.r, tintFadeInEffect.selfColor.g, tintFadeInEffect.selfColor.b, 0);
				}
			break;
			case State.Waiting:
				//wait
			    bool allPlayersWayAway = true;

                // A null player slot counts as away; any single player within 11 units keeps the
                // island waiting.
                for (int i = 0; i < Game.instance.players.Length; i++)
                {
                    if (Game.instance.players[i] != null && Geometry.lengthOfVector3(Game.instance.players[i].transform.position - transform.position) < MinDistanceToDestroy)
			        {
                        allPlayersWayAway = false;
			        }
			    }
                
                if (allPlayersWayAway) {
					state = State.Moving;
				}
			break;
			case State.Moving:
				CameraScript.AddScreenShake(0.2f, 0.2f);
				// Shrinks by 10 local units per dt, with alpha equal to lossy scale over 10. The
				// effect is kept at maxScale/50 of the island's scale, so island scale 20 gives an
				// effect scale of 10.
				transform.localScale -= new Vector3(1, 1, 0)*Game.dt*10;
				tint.selfColor = new Color(tint.selfColor.r, tint.selfColor.g, tint.selfColor.b, transform.lossyScale.x/10);
				soulCircle.alpha = tint.selfColor.a;
				tintFadeInEffect.selfColor = new Color(tintFadeInEffect.selfColor.r, tintFadeInEffect.selfColor.g, tintFadeInEffect.selfColor.b, 1 - tint.selfColor.a);
				fadeInEffect.localScale = new Vector3(maxScale*transform.localScale.x/50, maxScale*transform.localScale.y/50, 1);

				if (transform.localScale.x <= 0) {
					Destroy(gameObject);
				}


			break;

		}

		
	}
}

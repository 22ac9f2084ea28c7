/*
 * Moves the motion-blurred child out from the centre to radius r and back once per period, in a
 * random direction. Real time drives it, so Time.timeScale has no effect.
 */
using UnityEngine;

public class TutorialMouseMove : MonoBehaviour {

    public float r = 1;
    public float period = 1;

    Transform child;
    float angle;
    float timerOld;

	void Start () {
        child = GetComponentInChildren<TintScript>().transform;
        SpriteEffect.make(Effect.MotionBlur, child.gameObject, false, false, null, Vector2.zero, 0.25f);
        angle = Random.value * 360;
	}
	
	void Update () {
        float timer = Time.realtimeSinceStartup % period / period;
        // A new direction is picked when the cycle wraps from its second half back to the start.
        if (timer < 0.5f && timerOld > 0.5f) {
            angle = Random.value * 360;
            child.localPosition = Vector3.zero;
        }
        timerOld = timer;
        if (timer > 0.5f) {
            timer = 1 - timer;
        }
        child.localPosition = Geometry.createVector3(angle, r * (timer / 0.5f));
	}
}

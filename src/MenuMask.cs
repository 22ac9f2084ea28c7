/*
 * Pulses the object's vertical scale around its starting height, driven by
 * Time.realtimeSinceStartup, so it moves even when game time stops. It also logs any change in
 * screen height.
 */
using UnityEngine;

public class MenuMask : MonoBehaviour {

    public bool goingUp;
    public float period; //to make one direction

    float firstScaleY;

    public float timeOffset;

    int screenHeight;

    void Start() {
        screenHeight = Screen.height;
        firstScaleY = transform.localScale.y;
    }

    void Update() {
        if (screenHeight != Screen.height) {
            Debug.Log("screen height changed to " + Screen.height + " from " + screenHeight);
            screenHeight = Screen.height;
        }

        // A ping-pong timer. With period 2 at time 3: 3 % 4 = 3, which exceeds 2, so it folds to 4
        // − 3 = 1. timer1 thus rises 0→2 and falls back over four seconds.
        float timer1 = (Time.realtimeSinceStartup + timeOffset) % (period * 2f);
        if (timer1 > period) {
            timer1 = 2f * period - timer1;
        } else {
            transform.localScale = new Vector3(transform.localScale.x, Easing.SineEaseIn(timer1, 0.9f, 1.1f, period), transform.localScale.z);
        }

        transform.localScale = new Vector3(transform.localScale.x, firstScaleY * Easing.SineEaseInOut(timer1, 0.9f, 1.1f, period), transform.localScale.z);


        float timer2 = (Time.realtimeSinceStartup + 0.8f + timeOffset) % (period * 2f);
        if (timer2 > period) {
            timer2 = 2f * period - timer2;
        }

        
    }
}

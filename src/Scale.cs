/*
 * Makes the object pulse between its start scale minus deltaScale and plus deltaScale. It starts
 * at a randomly chosen extreme and reverses direction every period of game time.
 */
using UnityEngine;

public class Scale : MonoBehaviour
{

    bool goingUp;
    float timeCounter;

    public float period = 0.5f;
    public float deltaScale = 0.25f;

    Vector3 maxScale;
    Vector3 minScale;
    // Use this for initialization
    void Start()
    {
        maxScale = transform.localScale + Vector3.one * deltaScale;
        minScale = transform.localScale - Vector3.one * deltaScale;

        if (Random.value < 0.5f)
        {
            goingUp = true;
            transform.localScale -= Vector3.one * deltaScale;
        }
        else
        {
            goingUp = false;
            transform.localScale += Vector3.one * deltaScale;
        }

    }

    // Update is called once per frame
    void Update()
    {
        timeCounter += Game.dt;

        if (timeCounter >= period)
        {
            timeCounter -= period;
            goingUp = !goingUp;
        }

        if (goingUp)
        {
            // A speed of 2·deltaScale/period crosses the full range in one period; with 0.25 and
            // 0.5 that is 1 scale unit per second.
            transform.localScale += Vector3.one * 2f * deltaScale / period * Game.dt;

            // If any axis passes its limit, all three axes snap to the limit, which stops
            // overshoot on a long frame.
            if (transform.localScale.x > maxScale.x || transform.localScale.y > maxScale.y || transform.localScale.z > maxScale.z)
                transform.localScale = maxScale;
        }
        else
        {
            transform.localScale -= Vector3.one * 2f * deltaScale / period * Game.dt;

            if (transform.localScale.x < minScale.x || transform.localScale.y < minScale.y || transform.localScale.z < minScale.z)
                transform.localScale = minScale;
        }
    }
}

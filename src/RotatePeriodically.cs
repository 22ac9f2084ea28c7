/*
 * Turns the object by rotation degrees about Z once per period. The turn happens on the first
 * frame after real time, which ignores time scale, wraps from the second half of a period into the
 * first.
 */
using UnityEngine;

public class RotatePeriodically : MonoBehaviour
{
    public float rotation = 90f;
    public float period = 1f;
    private bool biggerThanHalfPeriod;

    // Use this for initialization
    void Start()
    {
        biggerThanHalfPeriod = false;
    }

    // Update is called once per frame
    void Update()
    {
        float time = Time.realtimeSinceStartup % period;
        if (time < period / 2f && biggerThanHalfPeriod)
            transform.eulerAngles += Vector3.forward * rotation;

        biggerThanHalfPeriod = time >= period / 2f;
    }
}

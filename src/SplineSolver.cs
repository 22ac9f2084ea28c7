/*
 * Moves this object along a looping Catmull-Rom spline through the points in transforms, and keeps
 * the main camera centred on it in x and y. The integer part of timer picks the segment and the
 * fractional part gives the position within it. GetTimeSpeed slows motion near each node. Heading
 * follows the direction of travel, with a limit on how fast it turns. z eases between zBegin and
 * -6 at the start and near finishPeriod.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SplineSolver : MonoBehaviour {
    public List<Transform> transforms;
    public float timer, timerNode;
    public int nodeIndex;
    public float speed = 1.0f;
    private float period;

    private Vector3 oldPos;

    private bool animating;
    public float finishPeriod;
    public bool finished;
    private const float SlowTime = 0.1f;
    private const float SlowTimeMult = 0.05f;
    private const float zScalePeriod = 0.1f;
    public float zBegin;

    public void StartAnim() {
        animating = true;
        finished = false;
        timer = 0.0f;
    }
    public void StopAnim() {
        animating = false;
        finished = false;
        timer = 0.0f;
    }
    public void PauseAnim() {
        animating = false;
    }
    public void ContinueAnim() {
        animating = true;
        finished = false;
    }
    void Update() {
        if (animating) {
            Vector3 oldPos = transform.position;
            // The multiplier depends only on the fractional part of timer, so the slowdown repeats
            // at every node.
            float timerSpeed = GetTimeSpeed (timer);
            timer += Game.dt * speed * timerSpeed;
            // For example, timer 2.3 gives nodeIndex 2 and timerNode 0.3. With 5 transforms this
            // uses indices 2, 3, 4 and 0. transforms must be non-empty, or the modulo throws.
            nodeIndex = Mathf.FloorToInt (timer);
            timerNode = timer % 1.0f;
            int i0 = nodeIndex % transforms.Count;
            int i1 = (nodeIndex + 1) % transforms.Count;
            int i2 = (nodeIndex + 2) % transforms.Count;
            int i3 = (nodeIndex + 3) % transforms.Count;
            transform.position = GetSplineValue (transforms [i0].position, transforms [i1].position, transforms [i2].position, transforms [i3].position, timerNode);
            Camera.main.transform.position = new Vector3 (transform.position.x, transform.position.y, Camera.main.transform.position.z);
            // The heading comes from this frame's displacement, so a frame with no movement still
            // feeds a zero vector here.
            float newRotationAngle = Geometry.angleOfVector3 (transform.position - oldPos);
            float deltaAngle = Geometry.differenceOfAnglesNegative (newRotationAngle, transform.eulerAngles.z);
            // Turning is capped at 360 degrees per unit of Game.dt. The sign of deltaAngle picks
            // the direction.
            if(Mathf.Abs(deltaAngle) <= Game.dt * 360.0f)
                transform.eulerAngles   = Vector3.forward * newRotationAngle;
             else transform.eulerAngles   = Vector3.forward * (transform.eulerAngles.z + (deltaAngle == 0.0f ? 0.0f : deltaAngle/Mathf.Abs (deltaAngle)) * Game.dt * 360.0f);
            // A finishPeriod of zero or less means the loop never ends. Finishing snaps to the
            // last point and leaves finished set until StartAnim or ContinueAnim.
            if (finishPeriod > 0 && timer > finishPeriod) {
                finished = true;
                animating   = false;
                transform.position  = transforms[transforms.Count-1].position;
            }
            else if (timer < SlowTime) {
                transform.position = new Vector3 (transform.position.x, transform.position.y,  Easing.Linear(timer,zBegin,-6.0f-zBegin,SlowTime));
            } else if (finishPeriod > 0 && timer > finishPeriod - SlowTime) {
                // This mirrors the opening ease, with the time remaining before finishPeriod in
                // place of the elapsed time.
                transform.position = new Vector3 (transform.position.x, transform.position.y,  Easing.Linear(finishPeriod - timer,zBegin,-6.0f-zBegin,SlowTime));
            } else transform.position = new Vector3(transform.position.x, transform.position.y, -6.0f);
        }
	}


    /// <summary>
    /// Only x and y are interpolated. The curve passes through p1 at t = 0 and p2 at t = 1, while z
    /// is kept from the current position.
    /// </summary>
    Vector3 GetSplineValue(Vector3 p0,Vector3 p1, Vector3 p2, Vector3 p3, float t) {
        Vector3 a   = transform.position;
        a.x = 0.5f * (
            (2.0f * p1.x)
            + (-p0.x + p2.x)*t
            + (2.0f * p0.x - 5.0f * p1.x + 4.0f * p2.x - p3.x)*t*t
            + (-p0.x + 3.0f * p1.x - 3.0f * p2.x + p3.x)*t*t*t
            );
        a.y = 0.5f * (
            (2.0f * p1.y)
            + (-p0.y + p2.y)*t
            + (2.0f * p0.y - 5.0f * p1.y + 4.0f * p2.y - p3.y)*t*t
            + (-p0.y + 3.0f * p1.y - 3.0f * p2.y + p3.y)*t*t*t
            );
        return a;
    }
    /// <summary>
    /// For example, t = 0.05 gives 0.05 + 0.5 × 0.95 = 0.525. At a node (t = 0) the speed drops to
    /// 0.05, so timer still advances there.
    /// </summary>
    static float GetTimeSpeed(float timer) {
        float s = 1.0f;
        float t = timer % 1.0f;
        if (t < SlowTime)
            s = SlowTimeMult + (t) / SlowTime * (1.0f - SlowTimeMult);
        else if (t > 1.0f - SlowTime)
            s = SlowTimeMult + (1.0f - t) / SlowTime * (1.0f - SlowTimeMult);
        return s;
    }
}

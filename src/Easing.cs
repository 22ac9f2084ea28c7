using UnityEngine;

/// <summary>
/// Easing curves in the (t, b, c, d) form: t is the time elapsed, b the value at the start, c the
/// change to add by the end and d the duration. At t = 0 each gives b and at t = d it gives b + c.
/// Outside 0..d the curves are not clamped; the callers keep t within the duration.
/// </summary>
public static class Easing {

    public static float Linear(float t, float b, float c, float d) {
        return c * t / d + b;
    }

    /// <summary>
    /// Starts slowly and ends at full speed (a quarter of a cosine wave).
    /// </summary>
    public static float SineEaseIn(float t, float b, float c, float d) {
        return -c * Mathf.Cos(t / d * (Mathf.PI / 2f)) + c + b;
    }

    /// <summary>
    /// Starts at full speed and slows to a stop (a quarter of a sine wave).
    /// </summary>
    public static float SineEaseOut(float t, float b, float c, float d) {
        return c * Mathf.Sin(t / d * (Mathf.PI / 2f)) + b;
    }

    /// <summary>
    /// Slow at both ends, fastest at the middle, where it has made half the change.
    /// </summary>
    public static float SineEaseInOut(float t, float b, float c, float d) {
        return -c / 2f * (Mathf.Cos(Mathf.PI * t / d) - 1f) + b;
    }

    /// <summary>
    /// Follows a quarter circle: very slow at first, steep at the end.
    /// </summary>
    public static float CircEaseIn(float t, float b, float c, float d) {
        t /= d;
        return -c * (Mathf.Sqrt(1f - t * t) - 1f) + b;
    }

    /// <summary>
    /// Follows a quarter circle: steep at first, flat at the end.
    /// </summary>
    public static float CircEaseOut(float t, float b, float c, float d) {
        t = t / d - 1f;
        return c * Mathf.Sqrt(1f - t * t) + b;
    }

    /// <summary>
    /// Decelerates along a cubic curve.
    /// </summary>
    public static float CubicEaseOut(float t, float b, float c, float d) {
        t = t / d - 1f;
        return c * (t * t * t + 1f) + b;
    }

    /// <summary>
    /// Reaches the end value and bounces back from it three times, each bounce smaller.
    /// </summary>
    public static float BounceEaseOut(float t, float b, float c, float d) {
        t /= d;
        if (t < 1f / 2.75f) {
            return c * (7.5625f * t * t) + b;
        }
        else if (t < 2f / 2.75f) {
            t -= 1.5f / 2.75f;
            return c * (7.5625f * t * t + 0.75f) + b;
        }
        else if (t < 2.5f / 2.75f) {
            t -= 2.25f / 2.75f;
            return c * (7.5625f * t * t + 0.9375f) + b;
        }
        else {
            t -= 2.625f / 2.75f;
            return c * (7.5625f * t * t + 0.984375f) + b;
        }
    }
}

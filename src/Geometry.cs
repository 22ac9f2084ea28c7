using UnityEngine;

/// <summary>
/// Plane geometry in degrees, on the x-y plane the game is drawn on: 0° points along +x and angles
/// grow counter-clockwise, the way Transform.eulerAngles.z turns a sprite. Vectors built here have
/// z = 0; angles are read from x and y only.
/// </summary>
public static class Geometry {

    /// <summary>
    /// The vector of the given length pointing at the given angle.
    /// </summary>
    public static Vector2 createVector2(float angle, float length) {
        float radians = angle * Mathf.Deg2Rad;
        return new Vector2(Mathf.Cos(radians) * length, Mathf.Sin(radians) * length);
    }

    /// <summary>
    /// As createVector2, with z = 0, so a depth can be added with Vector3.forward.
    /// </summary>
    public static Vector3 createVector3(float angle, float length) {
        return createVector2(angle, length);
    }

    /// <summary>
    /// v rescaled to the given length. A zero vector stays zero: callers pass a standing player's
    /// zero velocity.
    /// </summary>
    public static Vector2 normalizeVector2(Vector2 v, float length) {
        float l = lengthOfVector2(v);
        if (l == 0f)
            return Vector2.zero;
        return new Vector2(v.x * length / l, v.y * length / l);
    }

    /// <summary>
    /// v rescaled on the x-y plane to the given length, with z = 0. A zero vector stays zero.
    /// </summary>
    public static Vector3 normalizeVector3(Vector3 v, float length) {
        return normalizeVector2(v, length);
    }

    /// <summary>
    /// Direction of v in degrees, in [0, 360) like eulerAngles.z. The zero vector gives 0.
    /// </summary>
    public static float angleOfVector2(Vector2 v) {
        float angle = Mathf.Atan2(v.y, v.x) * Mathf.Rad2Deg;
        if (angle < 0f)
            angle += 360f;
        return angle;
    }

    /// <summary>
    /// Direction of v on the x-y plane in degrees, in [0, 360); z is ignored.
    /// </summary>
    public static float angleOfVector3(Vector3 v) {
        return angleOfVector2(v);
    }

    /// <summary>
    /// Unsigned gap between two angles along the shorter way round, in [0, 180]: 350° and 10°
    /// are 20° apart.
    /// </summary>
    public static float differenceOfAngles(float a, float b) {
        return Mathf.Abs(differenceOfAnglesNegative(a, b));
    }

    /// <summary>
    /// Signed shortest turn a - b, in [-180, 180): positive when a lies counter-clockwise of b.
    /// Adding it to b reaches a, so differenceOfAnglesNegative(10, 350) is 20 and
    /// differenceOfAnglesNegative(350, 10) is -20.
    /// </summary>
    public static float differenceOfAnglesNegative(float a, float b) {
        float d = (a - b) % 360f;
        if (d < -180f)
            d += 360f;
        else if (d >= 180f)
            d -= 360f;
        return d;
    }

    public static float lengthOfVector2(Vector2 v) {
        return Mathf.Sqrt(v.x * v.x + v.y * v.y);
    }

    /// <summary>
    /// Length on the x-y plane; z, the drawing depth, is left out: a caught fish (held at z -0.55)
    /// and a picked fruit (at z -0.05) must both come within a few hundredths of the boat's one
    /// food place.
    /// </summary>
    public static float lengthOfVector3(Vector3 v) {
        return lengthOfVector2(v);
    }

    /// <summary>
    /// Length in the plane of play, without a square root, for distance thresholds: z (the drawing
    /// depth) is left out, as the rod's hook at z 0.1 must reach fish swimming at z 2. The larger
    /// of x and y plus half the smaller: exact along an axis, never shorter than the true length
    /// and at most about 12% longer (1.5 for (1, 1), whose length is 1.41).
    /// </summary>
    public static float lengthOfVector3Cheap(Vector3 v) {
        float x = Mathf.Abs(v.x);
        float y = Mathf.Abs(v.y);
        return Mathf.Max(x, y) + Mathf.Min(x, y) * 0.5f;
    }
}

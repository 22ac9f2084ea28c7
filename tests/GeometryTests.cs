/*
 * Checks the Geometry helpers: angle differences wrap across zero the short way, and vectors built
 * from an angle and a length give both back in the plane.
 */
using UnityEngine;
using Xunit;

public class GeometryTests
{
    [Theory]
    [InlineData(10f, 350f, 20f)]
    [InlineData(350f, 10f, -20f)]
    [InlineData(-90f, 90f, -180f)]
    [InlineData(720f, 45f, -45f)]
    public void SignedAngleDifferenceTakesTheShortWayAcrossZero(float a, float b, float expected)
    {
        // The signed difference is a minus b taken the short way: 720 and 45 wrap to 0 minus 45,
        // which is -45, and a half turn gives -180.
        Assert.Equal(expected, Geometry.differenceOfAnglesNegative(a, b), 3);
        Assert.Equal(Mathf.Abs(expected), Geometry.differenceOfAngles(a, b), 3);
    }

    [Fact]
    public void VectorsMadeFromAnAngleGiveThatAngleAndLengthBack()
    {
        Vector3 v = Geometry.createVector3(135f, 2f);
        Assert.Equal(135f, Geometry.angleOfVector3(v), 3);
        Assert.Equal(2f, Geometry.lengthOfVector3(v), 3);
        Assert.Equal(0f, v.z);
        Assert.Equal(5f, Geometry.lengthOfVector3(new Vector3(3f, 4f, -10f)), 3); // depth left out
        Assert.Equal(3f, Geometry.lengthOfVector2(Geometry.normalizeVector2(new Vector2(0.1f, -0.2f), 3f)), 3);
        Assert.Equal(Vector2.zero, Geometry.normalizeVector2(Vector2.zero, 1f));
        float cheap = Geometry.lengthOfVector3Cheap(new Vector3(3f, 4f, 0f));
        // The cheap length is an estimate and may overshoot the true 5 by up to 16 %.
        Assert.InRange(cheap, 5f, 5f * 1.16f);
    }
}

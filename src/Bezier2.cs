/*
 * A quadratic Bezier curve from p0 to p2, pulled toward the control point p1 (a coin's flight to
 * its player's pile).
 */
using UnityEngine;

public class Bezier2
{
    public Vector3 p0;
    public Vector3 p1;
    public Vector3 p2;

    public Bezier2(Vector3 p0, Vector3 p1, Vector3 p2)
    {
        this.p0 = p0;
        this.p1 = p1;
        this.p2 = p2;
    }

    /// <summary>
    /// t runs from 0 (p0) to 1 (p2).
    /// </summary>
    public Vector3 GetPointAtTime(float t)
    {
        float u = 1f - t;
        return u * u * p0 + 2f * u * t * p1 + t * t * p2;
    }
}

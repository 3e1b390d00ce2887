using UnityEngine;

/// <summary>
/// A cubic Bezier curve through four control points.
/// </summary>
public class ak_UIBezier
{
    private Vector3 p0, p1, p2, p3;

    public ak_UIBezier(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3)
    {
        this.p0 = p0;
        this.p1 = p1;
        this.p2 = p2;
        this.p3 = p3;
    }

    public Vector3 GetPointAtTime(float t)
    {
        float u = 1 - t;
        return u * u * u * p0 + 3 * u * u * t * p1 + 3 * u * t * t * p2 + t * t * t * p3;
    }
}

/*
 * A closed quadratic spline through the positions of its point transforms. Each point is the
 * control point of one segment that runs from the midpoint before it to the midpoint after it, so
 * the track is smooth and t = 1 meets t = 0.
 */
using UnityEngine;

/// <summary>
/// The track the catcher claw cycles along.
/// </summary>
public class QuadraticSpline : MonoBehaviour {
    public Transform[] splinePoints;

    /// <summary>
    /// Position on the closed track at normalised time t; each point's segment takes an equal share.
    /// </summary>
    public Vector3 Evaluate(float t) {
        int count = splinePoints.Length;
        float along = (t - Mathf.FloorToInt(t)) * count;
        int i = Mathf.FloorToInt(along);
        float u = along - i;
        i %= count;
        Vector3 p0 = splinePoints[(i + count - 1) % count].position;
        Vector3 p1 = splinePoints[i].position;
        Vector3 p2 = splinePoints[(i + 1) % count].position;
        Vector3 a = (p0 + p1) * 0.5f;
        Vector3 b = (p1 + p2) * 0.5f;
        return a * ((1f - u) * (1f - u)) + p1 * (2f * u * (1f - u)) + b * (u * u);
    }
}

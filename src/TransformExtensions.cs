using UnityEngine;

/// <summary>
/// Shortcuts on Transform.
/// </summary>
public static class TransformExtensions {
    /// <summary>
    /// Sets the world position's y, keeping x and z.
    /// </summary>
    public static void setY(this Transform t, float y) {
        Vector3 pos = t.position;
        pos.y = y;
        t.position = pos;
    }
}

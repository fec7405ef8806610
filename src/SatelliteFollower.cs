/*
 * Keeps an object at a fixed offset from a target transform. The offset is taken when the target
 * changes, so a prize rides the grab point or a conveyor piece from where it was. A null target
 * leaves the object alone.
 */
using UnityEngine;

/// <summary>
/// Base for objects that ride along with another transform.
/// </summary>
public class SatelliteFollower : MonoBehaviour {
    public Transform followTarget;
    Transform lastTarget;
    Vector3 offset;

    public void SetFollow(Transform target) {
        followTarget = target;
    }

    // LateUpdate, since subclasses declare their own Update.
    void LateUpdate() {
        if (followTarget == null) {
            lastTarget = null;
            return;
        }
        if (followTarget != lastTarget) {
            lastTarget = followTarget;
            offset = transform.position - followTarget.position;
        }
        transform.position = followTarget.position + offset;
    }
}

/*
 * Each frame sets the renderer's sorting order by world z: sortHigh in front of 4.29428 and
 * sortLow beyond it. Exactly at that z the order is left unchanged.
 */
using UnityEngine;

/// <summary>
/// This script works to attach to prize cards, so that they will always sort properly compared to the tray.
/// </summary>
public class CatcherSorter : MonoBehaviour {
    public int sortHigh;
    public int sortLow;

    /* ---- */
    #region Sorting Internal
    void Update() {
        if (transform.position.z < 4.29428f) {
            renderer.sortingOrder = sortHigh;
        } else if (transform.position.z > 4.29428f) {
            renderer.sortingOrder = sortLow;
        }
    }
    #endregion
}

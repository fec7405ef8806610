using UnityEngine;

/// <summary>
/// A music collection tile, with a sound test button that is hidden while the track is locked.
/// </summary>
public class UIMusicCollectionsPanel : UICollectionsPanel
{
    public GameObject soundTestButton;
}

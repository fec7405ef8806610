using UnityEngine;

/// <summary>
/// A collection tile (with a UIButton on the same object): the thumbnail of one collection entry.
/// </summary>
public class UICollectionsPanel : MonoBehaviour
{
    public SpriteRenderer thumbSprite;

    /// <summary>
    /// Whether the entry is unlocked.
    /// </summary>
    public bool isAvailable;

    /// <summary>
    /// The entry's asset name (under Collections/artwork, music or special).
    /// </summary>
    public string targetAsset;

    /// <summary>
    /// The key of the entry's title.
    /// </summary>
    public string localizationKey;

    /// <summary>
    /// The collection page the tile sits on.
    /// </summary>
    public int pageIndex;

    /// <summary>
    /// True while the tile is the one last opened.
    /// </summary>
    public bool highlighted;

    public void UpdatePanelInfo(string key)
    {
        targetAsset = key;
        localizationKey = "$" + key;
    }

    public void Activate()
    {
        highlighted = true;
    }

    public void Deactivate()
    {
        highlighted = false;
    }
}

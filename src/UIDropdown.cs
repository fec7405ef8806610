using UnityEngine;

/// <summary>
/// A drop-down list; its button (a child UIButton) is what menu navigation selects.
/// </summary>
public class UIDropdown : MonoBehaviour
{
    public IButton dropdownButton
    {
        get { return GetComponentInChildren<UIButton>(); }
    }
}

using UnityEngine;

/// <summary>
/// A slider value from 0 to 1, registered with its window under its GameObject's name.
/// </summary>
public class UIScrollbar : MonoBehaviour, IElement
{
    private float value;

    /// <summary>
    /// True on a frame where the player dragged the slider with the pointer. Nothing here drags it
    /// (the menus move sliders with the direction actions through SetValue), so it stays false.
    /// </summary>
    public bool updated;

    public string Identifier { get { return name; } }

    public void SetValue(float newValue)
    {
        value = Mathf.Clamp01(newValue);
    }

    public float GetValue()
    {
        return value;
    }
}

using UnityEngine;

/// <summary>
/// A menu button, registered with its window under its GameObject's name.
/// </summary>
public class UIButton : MonoBehaviour, IButton
{
    /// <summary>
    /// The button's width and height in world units (the step between tiles in a grid).
    /// </summary>
    public float buttonOffsetX = 1.0f;
    public float buttonOffsetY = 1.0f;

    private ButtonStates state = ButtonStates.Normal;
    private ButtonMap map;

    public string Identifier { get { return name; } }

    public ButtonMap buttonMap
    {
        get
        {
            if (map == null)
            {
                map = new ButtonMap();
            }
            return map;
        }
    }

    public void SetState(ButtonStates newState)
    {
        state = newState;
    }

    public bool InState(ButtonStates checkState)
    {
        return state == checkState;
    }

    /// <summary>
    /// Shows the button pressed (Down) or released (Up). Only its look changes, which nothing here
    /// draws or reads, so nothing is kept.
    /// </summary>
    public void SetMode(ButtonModes newMode)
    {
    }
}

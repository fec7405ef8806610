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
    private ButtonModes mode = ButtonModes.Up;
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

    public void SetMode(ButtonModes newMode)
    {
        mode = newMode;
    }
}

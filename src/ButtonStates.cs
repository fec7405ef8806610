/// <summary>
/// How a button shows: Normal, Selected (the window's current button), Out (shown again after
/// being hidden) or Invisible.
/// </summary>
public enum ButtonStates
{
    Normal,
    Selected,
    Out,
    Invisible
}

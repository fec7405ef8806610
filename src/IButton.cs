/// <summary>
/// A selectable button with its navigation map.
/// </summary>
public interface IButton : IElement
{
    /// <summary>
    /// The buttons that the direction actions move to from this one.
    /// </summary>
    ButtonMap buttonMap { get; }

    void SetState(ButtonStates state);

    bool InState(ButtonStates state);

    void SetMode(ButtonModes mode);
}

/// <summary>
/// Whether a button is held down by a press or up.
/// </summary>
public enum ButtonModes
{
    Up,
    Down
}

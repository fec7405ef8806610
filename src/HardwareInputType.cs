/// <summary>
/// The device a binding belongs to.
/// </summary>
public enum HardwareInputType
{
    Keyboard,
    Gamepad,
    Mouse
}

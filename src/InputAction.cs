/// <summary>
/// A player action. The name is the prefix of its cInput binding: Jump for "Jump1" and "Jump2".
/// </summary>
public enum InputAction
{
    Left,
    Right,
    Up,
    Down,
    Jump,
    Kick,
    Henshin,
    Shoot,
    Pose,
    Token,
    Pause
}

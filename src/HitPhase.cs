/// <summary>
/// When a button listener fires: down when the press starts, up when it is released (a click).
/// </summary>
public enum HitPhase
{
    down,
    up
}

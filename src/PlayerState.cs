/// <summary>
/// What a player is doing.
/// </summary>
public enum PlayerState
{
    Idle,
    Moving,
    Dead
}

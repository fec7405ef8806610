/// <summary>
/// Events of a player's game state. Each is a single bit so several can be sent in one value;
/// they fire in this order.
/// </summary>
[System.Flags]
public enum PlayerMessages
{
    Nil           = 0,
    HealthChanged = 1,
    WonderChanged = 2,
    Death         = 4,
    Pit           = 8,
    Transformed   = 16,
    TokensChanged = 32,
    FinishedLevel = 64
}

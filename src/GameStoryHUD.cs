/*
 * Story-mode HUD that opens the game-over window when player one dies.
 */
using UnityEngine;

public class GameStoryHUD : GameHUDBase 
{
    protected override void Start()
    {
        base.Start();
        PlayerSpawner.RegisterForEvent(Players.One, PlayerMessages.Death, CheckDeath);
    }
}

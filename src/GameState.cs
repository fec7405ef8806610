/// <summary>
/// What the game is showing; UIController.SetState makes the GameUI of the state live.
/// Loader is the state for levels (their HUD), set before the loader and level scenes load.
/// </summary>
public enum GameState
{
    MainMenu,
    Loader,
    MomoCatcher
}

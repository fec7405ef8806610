/// <summary>
/// The kind of run being played. Menus reset it to Story on the way back to the main menu.
/// </summary>
public enum GameMode : byte
{
    Story
}

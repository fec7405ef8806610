/// <summary>
/// Menu states that MainMenu.menuState (an int) is compared with.
/// </summary>
public static class MenuState
{
    /// <summary>
    /// The partner state; MainMenu never enters it, so leaving a sub-menu always shows the main
    /// menu again.
    /// </summary>
    public const int Partner = 100;
}

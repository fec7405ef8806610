/// <summary>
/// A button that holds an on/off choice.
/// </summary>
public class UICheckBox : UIButton
{
    /// <summary>
    /// Whether the box is ticked.
    /// </summary>
    public bool isActive;
}

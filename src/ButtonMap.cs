/// <summary>
/// A button's neighbours for menu navigation; null means the direction does not move.
/// </summary>
public class ButtonMap
{
    public IButton up;
    public IButton down;
    public IButton left;
    public IButton right;

    /// <summary>
    /// The horizontal pair (left, right); the code only sets it to null, which clears both.
    /// </summary>
    public IButton[] xControl
    {
        set { left = right = null; }
    }

    /// <summary>
    /// The vertical pair (up, down); the code only sets it to null, which clears both.
    /// </summary>
    public IButton[] yControl
    {
        set { up = down = null; }
    }

    /// <summary>
    /// Sets all four links: the horizontal pair first, then the vertical pair.
    /// </summary>
    public void SetButtonMap(IButton left, IButton right, IButton up, IButton down)
    {
        this.left = left;
        this.right = right;
        this.up = up;
        this.down = down;
    }
}

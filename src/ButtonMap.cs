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
    /// The horizontal pair (left, right); setting null clears both.
    /// </summary>
    public IButton[] xControl
    {
        get { return new IButton[] { left, right }; }
        set
        {
            left = value == null ? null : value[0];
            right = value == null ? null : value[1];
        }
    }

    /// <summary>
    /// The vertical pair (up, down); setting null clears both.
    /// </summary>
    public IButton[] yControl
    {
        get { return new IButton[] { up, down }; }
        set
        {
            up = value == null ? null : value[0];
            down = value == null ? null : value[1];
        }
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

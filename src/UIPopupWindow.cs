/// <summary>
/// A prompt window. Its message is the first text field below it; a yes/no prompt's buttons are
/// named "YesButton" and "NoButton" (Back cancels too). After the callbacks run, input goes back
/// to the parent window unless a callback has moved it elsewhere.
/// </summary>
public class UIPopupWindow : UIWindow
{
    public UnityEngine.AnimationClip closeAnim;

    /// <summary>
    /// Whether a click outside the prompt would cancel it; nothing here takes such clicks, so nothing
    /// reads it.
    /// </summary>
    public bool useMouseHitZone;

    private System.Action onConfirm;
    private System.Action onCancel;
    private UIWindow parent;

    protected override void OnAwake()
    {
        base.OnAwake();
        AddButtonListener("YesButton", Confirm, HitPhase.up);
        AddButtonListener("NoButton", Cancel, HitPhase.up);
    }

    /// <summary>
    /// Shows the localised string of the key as the message.
    /// </summary>
    public void SetKey(string key)
    {
        UITextField message = GetComponentInChildren<UITextField>();
        message.localizationKey = key;
        message.Refresh();
    }

    /// <summary>
    /// Runs the action on confirm (every caller passes false for replace). An action already
    /// registered is not added twice.
    /// </summary>
    public void RegisterForConfirm(System.Action action, bool replace)
    {
        if (onConfirm == null || System.Array.IndexOf(onConfirm.GetInvocationList(), action) < 0)
        {
            onConfirm += action;
        }
    }

    public void RegisterForCancel(System.Action action)
    {
        onCancel += action;
    }

    /// <summary>
    /// The window that gets input back when the prompt closes.
    /// </summary>
    public void RegisterParentWindow(UIWindow window)
    {
        parent = window;
    }

    private void Confirm()
    {
        Answer(onConfirm);
    }

    public override void Cancel()
    {
        Answer(onCancel);
    }

    /// <summary>
    /// Closes the prompt (which drops its registrations for the next use), runs the callbacks,
    /// then hands input back to the parent, opening it again if it was closed.
    /// </summary>
    private void Answer(System.Action callbacks)
    {
        if (!CheckOpen())
        {
            return;
        }
        UIWindow back = parent;
        CloseWindow();
        if (callbacks != null)
        {
            callbacks();
        }
        GameUI ui = GameUI.Instance;
        if (ui.activeWindow == (IWindow)this)
        {
            if (back != null && !back.isOpen)
            {
                back.OpenWindow();
            }
            ui.activeWindow = back;
        }
    }

    public override void OnClose()
    {
        base.OnClose();
        onConfirm = null;
        onCancel = null;
        parent = null;
    }
}

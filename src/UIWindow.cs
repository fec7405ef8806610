using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A window of a GameUI, which finds it below its own object by the window's GameObject name.
/// When the window wakes, the buttons (UIButton) and value fields (UITextField, UIScrollbar, UIIcon)
/// below it are registered under their GameObject names, and the buttons are linked to their
/// nearest neighbours (links the code sets later replace these). The window object stays active
/// while closed: open or closed is isOpen, and only an open window gets OnUpdate.
/// </summary>
public class UIWindow : MonoBehaviour, IWindow, IElement
{
    /// <summary>
    /// The button selected when the window opens; the first button below it when left empty.
    /// </summary>
    public string startingButtonName = string.Empty;

    /// <summary>
    /// Opens the window when it starts, for windows shown from the start of the scene.
    /// </summary>
    public bool startOpen;

    /// <summary>
    /// The window's buttons by name.
    /// </summary>
    protected Dictionary<string, IButton> ButtonList = new Dictionary<string, IButton>();

    private Dictionary<string, IElement> values = new Dictionary<string, IElement>();
    private Dictionary<string, System.Action> listeners = new Dictionary<string, System.Action>();

    protected Animator anim;

    private bool open;
    private bool active = true;

    public bool isOpen { get { return open; } }

    public bool isActive { get { return active; } set { active = value; } }

    /// <summary>
    /// The selected button, which the menu input works on.
    /// </summary>
    public IButton currentButton { get; private set; }

    public string Identifier { get { return name; } }

    /// <summary>
    /// The main menu, while it is the live GameUI.
    /// </summary>
    protected MainMenu manager { get { return GameUI.Instance as MainMenu; } }

    protected bool activeWindowIsOnTop { get { return GameUI.Instance.activeWindow == (IWindow)this; } }

    public static string CurrentSceneName { get { return Application.loadedLevelName; } }

    void Awake()
    {
        UIButton[] buttons = GetComponentsInChildren<UIButton>();
        foreach (UIButton button in buttons)
        {
            ButtonList[button.name] = button;
        }
        if (startingButtonName.Length == 0 && buttons.Length > 0)
        {
            startingButtonName = buttons[0].name;
        }
        AddValues(GetComponentsInChildren<UITextField>());
        AddValues(GetComponentsInChildren<UIScrollbar>());
        AddValues(GetComponentsInChildren<UIIcon>());
        BuildButtonMap();
        anim = GetComponent<Animator>();
        OnAwake();
    }

    private void AddValues(IElement[] elements)
    {
        foreach (IElement element in elements)
        {
            values[element.Identifier] = element;
        }
    }

    void Start()
    {
        OnStart();
        if (startOpen)
        {
            OpenWindow();
        }
    }

    void Update()
    {
        if (open)
        {
            OnUpdate();
        }
    }

    protected virtual void OnAwake() { }

    protected virtual void OnStart() { }

    public virtual void OnOpen() { }

    /// <summary>
    /// Runs after OnOpen; selects the starting button.
    /// </summary>
    public virtual void PostOpen()
    {
        SetActiveButton(startingButtonName);
    }

    /// <summary>
    /// Runs every frame while the window is open.
    /// </summary>
    protected virtual void OnUpdate() { }

    public virtual void OnClose() { }

    /// <summary>
    /// The Back action while this is the active window.
    /// </summary>
    public virtual void Cancel() { }

    /// <summary>
    /// Opens the window (OnOpen, then PostOpen); nothing happens if it is open already.
    /// </summary>
    public void OpenWindow()
    {
        if (open)
        {
            return;
        }
        open = true;
        OnOpen();
        PostOpen();
    }

    /// <summary>
    /// Closes the window (OnClose); nothing happens if it is closed already.
    /// </summary>
    public void CloseWindow()
    {
        if (!open)
        {
            return;
        }
        open = false;
        OnClose();
    }

    /// <summary>
    /// True while the window is open, so a repeated action after closing does nothing.
    /// </summary>
    protected bool CheckOpen()
    {
        return open;
    }

    /// <summary>
    /// The button of that name, or null.
    /// </summary>
    public IButton GetButton(string name)
    {
        IButton button;
        ButtonList.TryGetValue(name, out button);
        return button;
    }

    /// <summary>
    /// The value field of that name, or null.
    /// </summary>
    public IElement GetValue(string name)
    {
        IElement element;
        values.TryGetValue(name, out element);
        return element;
    }

    /// <summary>
    /// Shows a value: a string in a text field (a "$" key is localised), a picture (or null) in an icon.
    /// </summary>
    public void SetValue(string name, object value)
    {
        IElement element = GetValue(name);
        if (element is UITextField)
        {
            UITextField field = (UITextField)element;
            field.localizationKey = (string)value;
            field.Refresh();
        }
        else if (element is UIIcon)
        {
            ((UIIcon)element).image = value as Object;
        }
    }

    public void AddButtonListener(string button, System.Action listener, HitPhase phase)
    {
        System.Action current;
        listeners.TryGetValue(button + phase, out current);
        listeners[button + phase] = current + listener;
    }

    public void RemoveButtonListener(string button, System.Action listener, HitPhase phase)
    {
        System.Action current;
        if (listeners.TryGetValue(button + phase, out current))
        {
            listeners[button + phase] = current - listener;
        }
    }

    public void ClearButtonListeners(string button, HitPhase phase)
    {
        listeners.Remove(button + phase);
    }

    /// <summary>
    /// Runs the listeners of one of this window's buttons for the phase.
    /// </summary>
    public void PressButton(IButton button, HitPhase phase)
    {
        string key = null;
        foreach (KeyValuePair<string, IButton> pair in ButtonList)
        {
            if (pair.Value == button)
            {
                key = pair.Key;
            }
        }
        System.Action listener;
        if (key != null && listeners.TryGetValue(key + phase, out listener) && listener != null)
        {
            listener();
        }
    }

    public void SetActiveButton(string name)
    {
        SetActiveButton(GetButton(name));
    }

    /// <summary>
    /// Selects the button (null is ignored), then calls OnSetActiveButton.
    /// </summary>
    public void SetActiveButton(IButton button)
    {
        if (button == null)
        {
            return;
        }
        if (currentButton != null)
        {
            currentButton.SetState(ButtonStates.Normal);
        }
        currentButton = button;
        button.SetState(ButtonStates.Selected);
        OnSetActiveButton(button);
    }

    protected virtual void OnSetActiveButton(IButton newActive) { }

    /// <summary>
    /// Links every active button to its nearest active neighbour in each direction, by world position.
    /// </summary>
    public void BuildButtonMap()
    {
        foreach (IButton button in ButtonList.Values)
        {
            if (!button.gameObject.activeInHierarchy)
            {
                continue;
            }
            Vector3 from = button.gameObject.transform.position;
            ButtonMap map = button.buttonMap;
            map.SetButtonMap(null, null, null, null);
            foreach (IButton other in ButtonList.Values)
            {
                if (other == button || !other.gameObject.activeInHierarchy)
                {
                    continue;
                }
                Vector3 d = other.gameObject.transform.position - from;
                if (Mathf.Abs(d.x) >= Mathf.Abs(d.y))
                {
                    if (d.x > 0) map.right = Nearer(map.right, other, from);
                    else map.left = Nearer(map.left, other, from);
                }
                else
                {
                    if (d.y > 0) map.up = Nearer(map.up, other, from);
                    else map.down = Nearer(map.down, other, from);
                }
            }
        }
    }

    private static IButton Nearer(IButton current, IButton other, Vector3 from)
    {
        if (current == null || (other.gameObject.transform.position - from).sqrMagnitude < (current.gameObject.transform.position - from).sqrMagnitude)
        {
            return other;
        }
        return current;
    }
}

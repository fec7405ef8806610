using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The UI of one game state (the menu, a level's HUD, the catcher's HUD) or of the splash: the
/// windows below its object, found by their GameObject names, and the menu input that drives the
/// active window. The GameUI made live last is Instance.
/// </summary>
public class GameUI : MonoBehaviour
{
    /// <summary>
    /// MainMenu.menuState values asked for by windows that only know the GameUI.
    /// </summary>
    public enum MenuState
    {
        mainMenu = 2
    }

    public static GameUI Instance { get; private set; }

    /// <summary>
    /// The GameUI that takes menu input; null stops all menu input.
    /// </summary>
    public static GameUI activeGameUI;

    /// <summary>
    /// The camera below the live GameUI's object, which shows its windows.
    /// </summary>
    public static Camera SceneCamera { get; private set; }

    /// <summary>
    /// The level HUD, while one is live.
    /// </summary>
    public static GameUI Hud { get { return Instance as GameHUDBase; } }

    /// <summary>
    /// The window that takes menu input; callers set it.
    /// </summary>
    public IWindow activeWindow;

    /// <summary>
    /// The name of the window opened last through OpenWindow.
    /// </summary>
    public string targetWindow;

    /// <summary>
    /// True while a begin or end level message shows.
    /// </summary>
    public bool displayingMessage;

    private Dictionary<string, UIWindow> windows = new Dictionary<string, UIWindow>();
    private Dictionary<KeyCode, System.Action> keypresses = new Dictionary<KeyCode, System.Action>();
    private System.Action<Vector2> pointerCallbacks;
    private IButton pressedButton;
    private UIWindow backWindow;
    private static bool gameStarted;

    void Awake()
    {
        // The game starts with whichever GameUI wakes first (splash, menu, level HUD or catcher
        // HUD): the save and the key bindings are loaded once.
        if (!gameStarted)
        {
            gameStarted = true;
            GameInfo.Load();
            MomoInput.InitDefaults();
        }
        foreach (UIWindow window in GetComponentsInChildren<UIWindow>())
        {
            windows[window.name] = window;
        }
        OnAwake();
    }

    /// <summary>
    /// Makes this the live GameUI each time its object is switched on (right after Awake, so the
    /// windows below, which wake after this object, already see it as Instance).
    /// </summary>
    void OnEnable()
    {
        Instance = this;
        activeGameUI = this;
        SceneCamera = GetComponentInChildren<Camera>();
    }

    protected virtual void OnAwake() { }

    protected virtual void Start() { }

    /// <summary>
    /// Keypresses, then the menu input for the active window: Back calls its Cancel and Confirm
    /// fires the selected button's up listeners when released, if they were pressed on the same
    /// window or button (Confirm's press fires the down listeners); the direction actions move the
    /// selection along the selected button's map.
    /// </summary>
    protected virtual void Update()
    {
        if (activeGameUI != this)
        {
            return;
        }
        foreach (KeyCode key in new List<KeyCode>(keypresses.Keys))
        {
            if (Input.GetKeyDown(key) && keypresses[key] != null)
            {
                keypresses[key]();
            }
        }
        UIWindow window = activeWindow as UIWindow;
        if (window == null || !window.isOpen || !window.isActive)
        {
            return;
        }
        if (window.currentButton == null)
        {
            window.SetActiveButton(window.startingButtonName);
        }
        IButton button = window.currentButton;
        if (cInput.GetButtonDown("BackA") || cInput.GetButtonDown("BackB"))
        {
            backWindow = window;
        }
        else if ((cInput.GetButtonUp("BackA") || cInput.GetButtonUp("BackB")) && backWindow == window)
        {
            backWindow = null;
            window.Cancel();
        }
        else if (button == null)
        {
            return;
        }
        else if (cInput.GetButtonDown("Up1") || cInput.GetButtonDown("Up2"))
        {
            window.SetActiveButton(button.buttonMap.up);
        }
        else if (cInput.GetButtonDown("Down1") || cInput.GetButtonDown("Down2"))
        {
            window.SetActiveButton(button.buttonMap.down);
        }
        else if (cInput.GetButtonDown("Left1") || cInput.GetButtonDown("Left2"))
        {
            window.SetActiveButton(button.buttonMap.left);
        }
        else if (cInput.GetButtonDown("Right1") || cInput.GetButtonDown("Right2"))
        {
            window.SetActiveButton(button.buttonMap.right);
        }
        else if (cInput.GetButtonDown("ConfirmA") || cInput.GetButtonDown("ConfirmB"))
        {
            pressedButton = button;
            button.SetMode(ButtonModes.Down);
            window.PressButton(button, HitPhase.down);
        }
        else if ((cInput.GetButtonUp("ConfirmA") || cInput.GetButtonUp("ConfirmB")) && pressedButton == button)
        {
            pressedButton = null;
            button.SetMode(ButtonModes.Up);
            window.PressButton(button, HitPhase.up);
        }
    }

    /// <summary>
    /// The release of a tap or click anywhere (the primary mouse button) goes to the pointer
    /// callbacks with its screen position. Done here because subclasses may replace Update.
    /// </summary>
    void LateUpdate()
    {
        if (activeGameUI == this && Input.GetKeyUp(KeyCode.Mouse0) && pointerCallbacks != null)
        {
            pointerCallbacks(Input.mousePosition);
        }
    }

    /// <summary>
    /// The window of that name, or null.
    /// </summary>
    public IWindow GetWindow(string name)
    {
        UIWindow window;
        windows.TryGetValue(name, out window);
        return window;
    }

    /// <summary>
    /// Opens the window of that name (if it is not open) and makes it the target window. The
    /// active window is left as it is.
    /// </summary>
    public void OpenWindow(string name)
    {
        UIWindow window;
        if (windows.TryGetValue(name, out window))
        {
            window.OpenWindow();
            targetWindow = name;
        }
    }

    public void HideWindow(string name)
    {
        UIWindow window;
        if (windows.TryGetValue(name, out window))
        {
            window.CloseWindow();
        }
    }

    public bool IsWindowOpen(string name)
    {
        UIWindow window;
        return windows.TryGetValue(name, out window) && window.isOpen;
    }

    /// <summary>
    /// Runs the action when the key goes down; an action already registered for the key is not
    /// added twice.
    /// </summary>
    public void RegisterKeypress(KeyCode key, System.Action action)
    {
        System.Action current;
        keypresses.TryGetValue(key, out current);
        if (current == null || System.Array.IndexOf(current.GetInvocationList(), action) < 0)
        {
            keypresses[key] = current + action;
        }
    }

    public void UnregisterKeypress(KeyCode key, System.Action action)
    {
        System.Action current;
        if (keypresses.TryGetValue(key, out current))
        {
            keypresses[key] = current - action;
        }
    }

    /// <summary>
    /// Runs the callback when a tap or click is released (every caller passes HitPhase.up).
    /// </summary>
    public void RegisterCallback(HitPhase phase, System.Action<Vector2> callback)
    {
        pointerCallbacks += callback;
    }

    public void UnregisterCallback(HitPhase phase, System.Action<Vector2> callback)
    {
        pointerCallbacks -= callback;
    }

    /// <summary>
    /// Fits the scene camera's viewport to the screen again, letterboxed to 16:9.
    /// </summary>
    public void UpdateCameraAspect()
    {
        SceneCamera.rect = GameCamera.CalculateScreenRect(16f / 9f, 16f / 9f);
    }

    /// <summary>
    /// Shows every text field of this UI in the current language.
    /// </summary>
    public void UpdateLanguage()
    {
        foreach (UITextField field in GetComponentsInChildren<UITextField>())
        {
            field.Refresh();
        }
    }

    public void ChangeMenuState(MenuState state)
    {
        MainMenu menu = this as MainMenu;
        if (menu != null)
        {
            menu.ChangeMenuState((int)state);
        }
    }
}

using UnityEngine;

/// <summary>
/// A window as GameUI hands it out (see UIWindow).
/// </summary>
public interface IWindow
{
    GameObject gameObject { get; }

    bool isOpen { get; }

    /// <summary>
    /// Whether the window takes menu input while it is the active window.
    /// </summary>
    bool isActive { get; set; }

    void AddButtonListener(string button, System.Action listener, HitPhase phase);

    IButton GetButton(string name);

    IElement GetValue(string name);

    void SetValue(string name, object value);

    void CloseWindow();
}

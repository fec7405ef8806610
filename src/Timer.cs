using UnityEngine;

/// <summary>
/// A one-shot delayed call. Each timer runs on its own object that survives level loads, so it
/// fires even if whatever made it is gone; it never fires in the frame that made it.
/// A plain timer counts game time (it stops while Time.timeScale is 0); a modal timer counts real
/// time, so it runs through pauses.
/// </summary>
public class Timer : MonoBehaviour
{
    private float _timeLeft;
    private bool _modal;
    private System.Action _callback;

    public static void CreateTimer(float seconds, System.Action callback)
    {
        Create(seconds, callback, false);
    }

    public static void CreateModalTimer(float seconds, System.Action callback)
    {
        Create(seconds, callback, true);
    }

    private static void Create(float seconds, System.Action callback, bool modal)
    {
        var go = new GameObject("Timer");
        DontDestroyOnLoad(go);
        var timer = go.AddComponent<Timer>();
        timer._timeLeft = seconds;
        timer._callback = callback;
        timer._modal = modal;
    }

    // A new behaviour gets its first Update in the frame after it was made.
    private void Update()
    {
        _timeLeft -= _modal ? Time.unscaledDeltaTime : Time.deltaTime;
        if (_timeLeft > 0f)
            return;

        Destroy(gameObject);
        _callback();
    }
}

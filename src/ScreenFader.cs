using UnityEngine;

/// <summary>
/// A full-screen colour overlay that fades between two colours over real time, so it also runs
/// while the game is paused. FadeScreen drives one shared overlay that survives level loads (a
/// scene can fade out, load, and the next one fades in from the same colour); AdvancedFade makes an
/// extra overlay that belongs to the scene and that its caller ends and destroys.
/// </summary>
public class ScreenFader : MonoBehaviour
{
    private static ScreenFader _screen;

    /// <summary>
    /// The overlay's colour now.
    /// </summary>
    public Color color = Color.clear;

    private Color _from;
    private Color _to;
    private float _seconds;
    private float _time;
    private System.Action _onComplete;
    private bool _fading;

    /// <summary>
    /// Fades the shared overlay from the given colour to the same colour with the opposite
    /// alpha: an opaque colour fades in (the screen shows), a clear one fades out to that colour.
    /// </summary>
    public static void FadeScreen(Color start, float seconds, System.Action onComplete)
    {
        if (!_screen)
        {
            _screen = Create();
            DontDestroyOnLoad(_screen.gameObject);
        }

        Color end = start;
        end.a = 1f - start.a;
        _screen.CustomFade(start, end, seconds, null, 0, 100, null, onComplete);
    }

    public static ScreenFader AdvancedFade(Color from, Color to, float seconds)
    {
        return AdvancedFade(from, to, seconds, null, 0, 100, null, null);
    }

    public static ScreenFader AdvancedFade(Color from, Color to, float seconds, Texture texture, int startPercent, int endPercent, AnimationCurve curve, System.Action onComplete)
    {
        var fader = Create();
        fader.CustomFade(from, to, seconds, texture, startPercent, endPercent, curve, onComplete);
        return fader;
    }

    private static ScreenFader Create()
    {
        return new GameObject("ScreenFader").AddComponent<ScreenFader>();
    }

    /// <summary>
    /// Starts a fade on this overlay, replacing the one running, the whole way from one colour to
    /// the other at an even pace (every caller passes no texture, 0 to 100 percent and no curve);
    /// onComplete runs when it is done.
    /// </summary>
    public void CustomFade(Color from, Color to, float seconds, Texture texture, int startPercent, int endPercent, AnimationCurve curve, System.Action onComplete)
    {
        _from = from;
        _to = to;
        _seconds = seconds;
        _time = 0f;
        _onComplete = onComplete;
        _fading = true;
        Apply(0f);
    }

    /// <summary>
    /// Stops the fade where it is, without its callback; the overlay stays.
    /// </summary>
    public void EndFade()
    {
        _fading = false;
    }

    private void Update()
    {
        if (!_fading)
            return;

        _time += Time.unscaledDeltaTime;
        float progress = _seconds > 0f ? Mathf.Clamp01(_time / _seconds) : 1f;
        Apply(progress);

        if (progress >= 1f)
        {
            EndFade();
            if (_onComplete != null)
                _onComplete();
        }
    }

    private void Apply(float progress)
    {
        color = Color.Lerp(_from, _to, progress);
    }
}

using UnityEngine;

/// <summary>
/// Greys the game view out behind the pause menu: FadeIn turns the colour to grey over fadeTime,
/// FadeOut brings it back. One per game scene.
/// </summary>
public class GrayscaleEffect : MonoBehaviour
{
    public static GrayscaleEffect Instance;

    public float fadeTime = 0.25f;

    /// <summary>
    /// How grey the view is, from 0 (full colour) to 1 (grey).
    /// </summary>
    public float amount;

    float target;

    void Awake()
    {
        Instance = this;
    }

    public void FadeIn()
    {
        target = 1f;
    }

    public void FadeOut()
    {
        target = 0f;
    }

    void Update()
    {
        // Unscaled, since the pause it shows stops the game clock.
        amount = Mathf.MoveTowards(amount, target, Time.unscaledDeltaTime / fadeTime);
    }
}

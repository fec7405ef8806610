using UnityEngine;

public class Splash : GameUI
{
    const string windowName = "SplashWindow";
    const string iconName = "SplashIcon";
    IWindow window;
    const float fullDelay = 4.0f;
    float delay = fullDelay;

    // Splash background textures.
    public Texture splashIcon;
    public Texture splashIconPS;
    public Texture OIMSplash;
	public string[] playSounds; // Play a sound individually for each splash
	AudioSource splashSoundSource;
	bool canCancel;

    Texture[] splashIcons;
    int iconIndex;

    protected override void Start()
    {
        SoundPlayer.LoadMenuSounds();

        base.Start();

        // The trailing null is an extra slot: on Android it plays the logo movie, elsewhere it
        // just holds the last image for another cycle.
        splashIcons = new Texture[] { splashIcon, splashIconPS, OIMSplash, null };
        
        // Any released tap skips straight to the menu.
        GameUI.Instance.RegisterCallback(HitPhase.up, CloseSplash);
        window = GetWindow(windowName);

        // Stretch background across entire screen
        float camHeight = GameUI.SceneCamera.orthographicSize * 2;
		float camWidth = camHeight * GameUI.SceneCamera.aspect;
		
        // Super simple version that should keep the logo in a semblance of the right aspect ratio
        UIIcon logoIcon = (UIIcon) window.GetValue(iconName);
        // Only ever enlarges the logo, using camWidth as its height and keeping the width to
        // height ratio.
        if(logoIcon.height < camWidth)
        {
            float oldRatio = logoIcon.width / logoIcon.height;
            logoIcon.height = camWidth;
            logoIcon.width = camWidth * oldRatio;
        }

        SetSplash();

        // Stop any playing music
        MusicPlayer.PlayMusic(null, 0f);

		canCancel = true;
    }

    void SetSplash()
    {
        // Reached after the last slot, on the next timer tick.
        if (iconIndex >= splashIcons.Length)
        {
            // No more splashes, close splash screen and go to menu.
            CloseSplash();
            return;
        }
        
        if(splashSoundSource && splashSoundSource.isPlaying)
        {
            splashSoundSource.Stop();
        }

        if (splashIcons[iconIndex] != null)
        {
            window.SetValue(iconName, splashIcons[iconIndex]);
        }
        else if(Application.platform == RuntimePlatform.Android)
        {
            window.SetValue(iconName, null);
            // Android shows the logo movie
            Handheld.PlayFullScreenMovie("WF_Logo_720p.mov", Color.white, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.AspectFill);
            // Moves straight on once the movie ends, since playback blocks until done or
            // cancelled.
            delay = 0;
        }

        // playSounds may be shorter than the icon list; missing or empty entries play nothing.
        if (playSounds.Length > iconIndex)
        {
            if (!string.IsNullOrEmpty(playSounds[iconIndex]))
            {
                SoundPlayer.PlaySound(playSounds[iconIndex], out splashSoundSource, false);
            }
        }

        iconIndex++;
    }

    void CloseSplash(Vector2 pos)
    {
        CloseSplash();
    }
    void CloseSplash()
    {
        // Unhooking first and clearing canCancel keep a second tap, Escape or the slide timer from
        // starting another fade.
        GameUI.Instance.UnregisterCallback(HitPhase.up, CloseSplash);
        canCancel = false;
        Color c = Color.white;
        c.a = 0;
        ScreenFader.FadeScreen(c, 2.0f, () =>
        {
            Application.LoadLevel("Menu");
        });
    }

    protected override void Update()
    {
        if (canCancel && Input.GetKeyDown(KeyCode.Escape))
        {
            delay = 0;
        }
        delay -= Time.deltaTime;

        // Change icon every few seconds.
        if (canCancel && delay <= 0)
        {
            // Adds rather than resets so leftover time carries into the next slide.
            delay += fullDelay;
            SetSplash();
        }
    }
}

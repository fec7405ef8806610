/*
 * Options screen that binds music and sound volume sliders to MusicPlayer and SoundPlayer, saving
 * each change through SaveManager. It also keeps a copy of the screen resolution list, with
 * helpers that map a resolution to a list index and to a 0..1 slider ratio, and applies a chosen
 * resolution through Screen.SetResolution. OnAwake looks up the controls and must run before
 * OnOpen, OnUpdate or the menu maps touch them. OnOpen hooks the Apply button, OnClose unhooks it
 * and flushes saved settings, and PostOpen hides the resolution and fullscreen controls.
 */
using UnityEngine;
using System.Collections.Generic;

public class OptionsWindowBase : UIWindow
{

    protected IButton musicSliderButton;
	protected IButton soundSliderButton;

	protected UIScrollbar musicVolumeScroller;
	protected UIScrollbar soundVolumeScroller;

    protected UIScrollbar resolutionScroller;
    protected UIScrollbar languageScroller;
    
    protected UITextField resolutionDisplay;

    protected UICheckBox useFullscreenButton;

    protected IButton resolutionSliderButton;

    protected IButton applyButton;
    protected IButton backButton;

    protected Resolution[] resolutions;

    // The resolution we want to transition to.
    protected Resolution newScreenResolution;

    protected bool applyRes;

    /// <summary>
    /// Built fresh from Screen.width and Screen.height on each read, so only width and height are
    /// set and compared.
    /// </summary>
    protected Resolution currentResolution
    {
        get
        {
            return GetCurrentResolution();
        }
    }

    protected int maxResolutionIndex
    {
        get
        {
            return resolutions.Length - 1;
        }
    }

    /// <summary>
    /// Like every index helper here, this is a linear search by width and height over resolutions.
    /// </summary>
    protected int currentResolutionIndex
    {
        get
        {
            return GetResolutionIndex(currentResolution);
        }
    }

    protected float currentResolutionRatio
    {
        get
        {
            return GetResolutionRatio(currentResolution);
        }
    }

    protected int newResolutionIndex
    {
        get
        {
            return GetResolutionIndex(newScreenResolution);
        }
    }

    protected float newResolutionRatio
    {
        get
        {
            return GetResolutionRatio(newScreenResolution);
        }
    }

    protected override void OnAwake()
    {
        base.OnAwake();

        resolutionSliderButton = GetButton("ResolutionSliderButton");
        useFullscreenButton = GetButton("UseFullScreenButton") as UICheckBox;
        resolutionScroller = GetValue("ResolutionScroller") as UIScrollbar;
        resolutionDisplay = GetValue("ResolutionDisplay") as UITextField;

        // This must come before the next line, because currentResolutionRatio reads resolutions.
        resolutions = Screen.resolutions.Clone() as Resolution[];

        resolutionScroller.SetValue(currentResolutionRatio);

        applyButton = GetButton("ApplyButton");
        backButton = GetButton("BackButton");

        musicSliderButton = GetButton("MusicSliderButton");
        soundSliderButton = GetButton("SoundSliderButton");

        musicVolumeScroller = GetValue("MusicVolumeScroller") as UIScrollbar;
        soundVolumeScroller = GetValue("SoundVolumeScroller") as UIScrollbar;

        // Seeds the sliders from the stored volumes; OnOpen repeats this so that reopening shows
        // the current values.
        musicVolumeScroller.SetValue(MusicPlayer.musicVol);
        soundVolumeScroller.SetValue(SoundPlayer.soundVol);


        // Both sliders are moved down by the same fixed offset on each OnAwake call, and
        // GameObject.Find returns the first active object with each name.
        GameObject musicSlider = GameObject.Find("MusicSlider");
        GameObject soundSlider = GameObject.Find("SoundSlider");
        Vector3 sliderPos = musicSlider.transform.localPosition;
        sliderPos.y -= 1.295f;
        musicSlider.transform.localPosition = sliderPos;

        sliderPos = soundSlider.transform.localPosition;
        sliderPos.y -= 1.295f;
        soundSlider.transform.localPosition = sliderPos;
    }

    public override void OnOpen()
    {
        base.OnOpen();

        // Only the mobile and console map is applied on open; SetPCMenuMap, which also links the
        // resolution and fullscreen controls, is not called from this class.
        SetMobileAndConsoleMenuMap();

        soundVolumeScroller.SetValue(SoundPlayer.soundVol);
        musicVolumeScroller.SetValue(MusicPlayer.musicVol);

        // Added on each open and cleared in OnClose, so repeated opens do not stack Apply
        // handlers.
        AddButtonListener("ApplyButton", ApplyGraphics, HitPhase.up);
    }

    public virtual void SetPCMenuMap()
    {
        backButton.buttonMap.SetButtonMap(applyButton, applyButton, backButton, soundSliderButton);

        useFullscreenButton.buttonMap.SetButtonMap(backButton, null, resolutionSliderButton, applyButton);

        applyButton.buttonMap.SetButtonMap(backButton, null, useFullscreenButton, backButton);

        resolutionSliderButton.buttonMap.SetButtonMap(null, null, musicSliderButton, useFullscreenButton);

        musicSliderButton.buttonMap.SetButtonMap(null, null, soundSliderButton, resolutionSliderButton);

        soundSliderButton.buttonMap.SetButtonMap(null, null, backButton, musicSliderButton);

        // hack to fix sliders keeping their values on first load
        resolutionScroller.SetValue(currentResolutionRatio);

    }

    public virtual void SetMobileAndConsoleMenuMap()
    {
        // The resolution and fullscreen controls are left out of this map, which matches PostOpen
        // hiding them.
        backButton.buttonMap.SetButtonMap(null, null, applyButton, soundSliderButton);

        musicSliderButton.buttonMap.SetButtonMap(null, null, soundSliderButton, backButton);

        soundSliderButton.buttonMap.SetButtonMap(null, null, backButton, musicSliderButton);
    }

    public override void PostOpen()
    {
        useFullscreenButton.gameObject.SetActive(false);
        resolutionScroller.gameObject.SetActive(false);
        resolutionDisplay.gameObject.SetActive(false);
        GetValue("ResLabel").gameObject.SetActive(false);
        GetValue("FullscreenLabel").gameObject.SetActive(false);

        if (GameObject.Find("UseFullscreenBG_Left"))
        {
            GameObject.Find("UseFullscreenBG_Left").SetActive(false);
        }
    }

    /// <summary>
    /// Unity message: on resume in fullscreen, if the screen size no longer equals
    /// newScreenResolution, the first listed resolution of the current size becomes the target and
    /// is applied; a size that is not listed leaves it unchanged.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        if (!pause)
        {
            if (Screen.fullScreen)
            {
                if (newScreenResolution.width != Screen.width || newScreenResolution.height != Screen.height)
                {
                    for (int i = 0; i < resolutions.Length; i++)
                    {
                        if (resolutions[i].width == Screen.width && resolutions[i].height == Screen.height)
                        {
                            newScreenResolution = resolutions[i];
                            ApplyGraphics();
                            return;
                        }
                    }
                }
            }
        }
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();

        // Slider drags are written to the players and saved only on frames where the scroller
        // reports a change.
        if (musicVolumeScroller.updated)
        {
            MusicPlayer.musicVol = musicVolumeScroller.GetValue();
            if (MusicPlayer.GetMusic() != null) { MusicPlayer.GetMusic().SetVolume(MusicPlayer.musicVol); }
            SaveManager.Save("MusicVolume", MusicPlayer.musicVol);
        }

        if (soundVolumeScroller.updated)
        {
            SoundPlayer.soundVol = soundVolumeScroller.GetValue();
            SaveManager.Save("SoundVolume", SoundPlayer.soundVol);
        }

        // While the slider button is selected, each frame moves the volume by 0.005 for a held
        // direction button, otherwise by the stick axis times 0.01, so full deflection gives 0.01
        // per frame.
        if (musicSliderButton.InState(ButtonStates.Selected))
        {
            if (cInput.GetButton("Left1") || cInput.GetButton("Left2"))
            {
                AddMusicVol(-0.005f);
            }
            else if (cInput.GetButton("Right1") || cInput.GetButton("Right2"))
            {
                AddMusicVol(0.005f);
            }
            else
            {
                AddMusicVol(cInput.GetAxis("LS_Horizontal1") * 0.01f);
            }
        }

        if (soundSliderButton.InState(ButtonStates.Selected))
        {
            if (cInput.GetButton("Left1") || cInput.GetButton("Left2"))
            {
                AddSoundVol(-0.005f);
            }
            else if (cInput.GetButton("Right1") || cInput.GetButton("Right2"))
            {
                AddSoundVol(0.005f);
            }
            else
            {
                AddSoundVol(cInput.GetAxis("LS_Horizontal1") * 0.01f);
            }
        }
    }

    /// <summary>
    /// Keeps only entries whose height is width/16*9, e.g. 1920x1080 stays (1920/16*9 = 1080) while
    /// 1280x1024 is dropped (720). Matches are collected first and removed afterwards, since
    /// removing from a List inside its own foreach throws.
    /// </summary>
    public Resolution[] RemoveUnsupportedResolutions(Resolution[] source)
    {
        List<Resolution> resList = new List<Resolution>();
        List<Resolution> removedRes = new List<Resolution>();
        resList.AddRange(source);

        foreach (Resolution res in resList)
        {
            float width = res.width;
            float height = res.height;
            if (!Mathf.Approximately(width / 16 * 9, height))
            {
                removedRes.Add(res);
            }
        }

        foreach (Resolution res in removedRes)
        {
            resList.Remove(res);
        }

        return resList.ToArray();
    }

    public string GetResolutionString(int newResolutionIndex)
    {
        int width = resolutions[newResolutionIndex].width;
        int height = resolutions[newResolutionIndex].height;

        return width + " x " + height;
    }

    /// <summary>
    /// Maps an index onto 0..1, e.g. index 2 of 5 entries (max 4) gives 0.5; a single entry gives 0.
    /// </summary>
    protected float GetResolutionRatio(Resolution refRes)
    {
        // If refRes is not in the list the index equals resolutions.Length, so the ratio goes
        // above 1, e.g. 5/4 = 1.25 with five entries.
        float index = GetResolutionIndex(refRes);
        return maxResolutionIndex > 0 ? index / (maxResolutionIndex) : 0f;
    }

    /// <summary>
    /// The counter stops at the first match; with no match it runs to resolutions.Length.
    /// </summary>
    protected int GetResolutionIndex(Resolution refRes)
    {
        int index = 0;
        foreach (Resolution res in resolutions)
        {
            if (refRes.width == res.width && refRes.height == res.height)
            {
                //Return the index
                break;
            }
            index++;
        }
        return index;
    }

    /// <summary>
    /// Inverse of GetResolutionRatio: with 5 entries, 0.5 gives floor(0.5*4) = 2 and 1 gives 4. The
    /// clamp keeps out-of-range input inside the array.
    /// </summary>
    protected int GetIndexfromScrollerValue(float value)
    {
        int indexFromScroller = Mathf.FloorToInt(value * (resolutions.Length - 1));
        indexFromScroller = Mathf.Clamp(indexFromScroller, 0, maxResolutionIndex);

        return indexFromScroller;
    }

    public Resolution GetCurrentResolution()
    {
        Resolution res = new Resolution();
        res.width = Screen.width;
        res.height = Screen.height;
        return res;
    }

    protected virtual void ApplyGraphics()
    {
        // Since && binds tighter than ||, this returns when size and fullscreen already match the
        // screen, or when either target dimension is zero, as with the default Resolution before
        // any choice is made.
        if (newScreenResolution.width == Screen.width && newScreenResolution.height == Screen.height
            && useFullscreenButton.isActive == Screen.fullScreen || newScreenResolution.width == 0 || newScreenResolution.height == 0)
        {
            return;
        }

        Screen.SetResolution(newScreenResolution.width, newScreenResolution.height, useFullscreenButton.isActive);
        // The camera aspect update is handed to a zero-delay Timer rather than run inline after
        // SetResolution.
        Timer.CreateTimer(0, () =>
        {
            GameUI.Instance.UpdateCameraAspect();
        });
    }

    protected void AddMusicVol(float amount)
    {
        float val = musicVolumeScroller.GetValue();
        val += amount;
        // Clamping before SetValue keeps the slider and the stored volume within 0..1 together.
        val = Mathf.Clamp(val, 0.00f, 1.00f);
        musicVolumeScroller.SetValue(val);

        MusicPlayer.musicVol = musicVolumeScroller.GetValue();
        if (MusicPlayer.GetMusic()) { MusicPlayer.GetMusic().SetVolume(MusicPlayer.musicVol); }
        SaveManager.Save("MusicVolume", MusicPlayer.musicVol);

    }

    protected void AddSoundVol(float amount)
    {
        float val = soundVolumeScroller.GetValue();
        val += amount;
        val = Mathf.Clamp(val, 0.00f, 1.00f);

        soundVolumeScroller.SetValue(val);
        SoundPlayer.soundVol = soundVolumeScroller.GetValue();
        SaveManager.Save("SoundVolume", SoundPlayer.soundVol);
    }

    protected void AddResolutionVal(float amount)
    {
        float val = resolutionScroller.GetValue();
        val += amount;

        //Clamp the slider between 0 and 1
        val = Mathf.Clamp(val, 0, 1f);

        // Only the target is updated here; nothing takes effect until ApplyGraphics runs.
        resolutionScroller.SetValue(val);

        newScreenResolution = resolutions[GetIndexfromScrollerValue(val)];

    }

    /// <summary>
    /// Steps through the list by amount, clamped to its ends, and moves the slider to the matching
    /// ratio.
    /// </summary>
    protected void IncrementResolution(int amount)
    {
        int newResIndex = GetResolutionIndex(newScreenResolution);

        newResIndex += amount;
        newResIndex = Mathf.Clamp(newResIndex, 0, resolutions.Length - 1);

        newScreenResolution = resolutions[newResIndex];

        //Now to display this
        resolutionScroller.SetValue(GetResolutionRatio(newScreenResolution));

    }

    public override void OnClose()
    {
        base.OnClose();
        // Volume changes are only passed to SaveManager.Save as they happen; this writes them to
        // disk on close.
        SaveManager.WriteToDisk();

        ClearButtonListeners("ApplyButton", HitPhase.up);
    }

}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays sound effects and voices. Each plays on its own object named "Sound: " + name, which is
/// destroyed when the clip ends (a looping sound plays until its object is destroyed). Clips are
/// the assets under Resources/Sounds and Resources/Voices; a missing one plays as a 1 s clip of
/// that name.
/// </summary>
public static class SoundPlayer
{
    /// <summary>
    /// Sound effect volume, 0 to 1.
    /// </summary>
    public static float soundVol = 1f;

    private static readonly string[] menuSounds = { "Menu_Pause", "Menu_Unpause", "Menu_PressStart" };
    // Clips kept ready by LoadMenuSounds; any other sound is loaded when it plays.
    private static Dictionary<string, AudioClip> _loaded = new Dictionary<string, AudioClip>();

    public static void PlaySound(string name)
    {
        PlaySound(name, false);
    }

    public static void PlaySound(string name, bool loop)
    {
        AudioSource source;
        PlaySound(name, out source, loop);
    }

    public static void PlaySound(string name, out AudioSource source, bool loop)
    {
        source = Play(name, GetClip("Sounds/", name), loop);
    }

    /// <summary>
    /// Plays a voice clip panned from -1 (left) to 1 (right).
    /// </summary>
    public static void PlayVoice(string path, float pan)
    {
        Play(path, GetClip("Voices/", path), false).pan = pan;
    }

    public static void LoadMenuSounds()
    {
        foreach (string name in menuSounds)
            _loaded[name] = GetClip("Sounds/", name);
    }

    /// <summary>
    /// Lets go of the menu sounds; sounds already playing go on.
    /// </summary>
    public static void ClearMenuSounds()
    {
        _loaded.Clear();
    }

    private static AudioClip GetClip(string folder, string name)
    {
        AudioClip clip;
        if (_loaded.TryGetValue(name, out clip))
            return clip;

        clip = Resources.Load(folder + name) as AudioClip;
        if (clip == null)
            clip = new AudioClip(name, 1f);
        return clip;
    }

    private static AudioSource Play(string name, AudioClip clip, bool loop)
    {
        var go = new GameObject("Sound: " + name);
        var source = go.AddComponent<AudioSource>();
        source.clip = clip;
        source.loop = loop;
        source.volume = soundVol;
        source.Play();
        if (!loop)
            Object.Destroy(go, clip.length);
        return source;
    }
}

using UnityEngine;

/// <summary>
/// Plays one music track at a time. A track is an instance of a music prefab (an AudioSource
/// with a MusicFader); it carries over level loads until other music replaces it.
/// </summary>
public static class MusicPlayer
{
    /// <summary>
    /// Music volume, 0 to 1.
    /// </summary>
    public static float musicVol = 1f;

    private static MusicFader _music;
    private static GameObject _musicPrefab;
    // The track that PlayTempMusic replaced, for ResetMusic.
    private static GameObject _savedPrefab;

    /// <summary>
    /// Fades out the current track and fades the new one in over fadeTime; null just stops the
    /// music.
    /// </summary>
    public static void PlayMusic(GameObject musicPrefab, float fadeTime)
    {
        if (_music)
            _music.FadeOut(fadeTime, true);
        _music = null;
        _musicPrefab = musicPrefab;
        if (musicPrefab == null)
            return;

        var go = Object.Instantiate(musicPrefab) as GameObject;
        Object.DontDestroyOnLoad(go);
        _music = go.GetComponent<MusicFader>();
        _music.SetVolume(musicVol);
        _music.FadeIn(fadeTime);
    }

    /// <summary>
    /// Plays a track in place of the current one until ResetMusic.
    /// </summary>
    public static void PlayTempMusic(GameObject musicPrefab, float fadeTime)
    {
        _savedPrefab = _musicPrefab;
        PlayMusic(musicPrefab, fadeTime);
    }

    /// <summary>
    /// Goes back to the track that PlayTempMusic replaced, from its start.
    /// </summary>
    public static void ResetMusic(float fadeTime)
    {
        PlayMusic(_savedPrefab, fadeTime);
    }

    /// <summary>
    /// The track playing, or null.
    /// </summary>
    public static MusicFader GetMusic()
    {
        return _music;
    }
}

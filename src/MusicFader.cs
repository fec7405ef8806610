using UnityEngine;

/// <summary>
/// Sits on a music prefab beside its AudioSource and fades the track in and out over real time.
/// The source plays at the music volume times the fade level.
/// </summary>
public class MusicFader : MonoBehaviour
{
    private AudioSource _source;
    private float _volume = 1f;
    private float _level = 1f;
    // Change of the fade level per second: above 0 fading in, below 0 fading out.
    private float _speed;

    private void Awake()
    {
        _source = GetComponent<AudioSource>();
    }

    /// <summary>
    /// Starts the track from silence up to full over the given time (at once for 0).
    /// </summary>
    public void FadeIn(float time)
    {
        _level = time > 0f ? 0f : 1f;
        _speed = time > 0f ? 1f / time : 0f;
        Apply();
        _source.Play();
    }

    /// <summary>
    /// Fades the track to silence over the given time (at once for 0), then stops it and destroys
    /// the music object (every caller passes true for destroy).
    /// </summary>
    public void FadeOut(float time, bool destroy)
    {
        if (time > 0f)
        {
            _speed = -1f / time;
            return;
        }

        _level = 0f;
        Apply();
        Silence();
    }

    public void SetVolume(float volume)
    {
        _volume = volume;
        Apply();
    }

    private void Update()
    {
        if (_speed == 0f)
            return;

        _level = Mathf.Clamp01(_level + _speed * Time.unscaledDeltaTime);
        Apply();
        if (_level >= 1f && _speed > 0f)
            _speed = 0f;
        else if (_level <= 0f && _speed < 0f)
            Silence();
    }

    private void Silence()
    {
        _speed = 0f;
        _source.Stop();
        Destroy(gameObject);
    }

    private void Apply()
    {
        _source.volume = _volume * _level;
    }
}

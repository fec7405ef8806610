using System;
using UnityEngine;

/// <summary>
/// One line of dialog: who is shown on each side (null hides that side), the voice clip and the
/// text's localisation key.
/// </summary>
[Serializable]
public class DialogNode
{
    public Sprite leftPortrait;
    public Sprite rightPortrait;

    /// <summary>
    /// Voice path for SoundPlayer.PlayVoice; empty for no voice.
    /// </summary>
    public string voiceSample = string.Empty;

    /// <summary>
    /// Localisation key of the line, e.g. "$Dialog_Intro".
    /// </summary>
    public string dialogBody = string.Empty;
}

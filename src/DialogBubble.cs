using System;
using UnityEngine;
using System.Collections;

/// <summary>
/// The HUD's speech bubble: shows a dialog line for a number of seconds, then calls back.
/// </summary>
public class DialogBubble : MonoBehaviour
{
    public UITextField textField;

    /// <summary>
    /// Shows the line's text for the given seconds, then runs onDone. A new line replaces the one
    /// showing, whose callback is dropped.
    /// </summary>
    public void ShowDialog(string body, int seconds, Action onDone)
    {
        textField.localizationKey = body;
        textField.Refresh();

        StopAllCoroutines();
        StartCoroutine(WaitForLine(seconds, onDone));
    }

    private IEnumerator WaitForLine(int seconds, Action onDone)
    {
        yield return new WaitForSeconds(seconds);

        if (onDone != null)
        {
            onDone();
        }
    }
}

using UnityEngine;

/// <summary>
/// A text label, registered with its window under its GameObject's name. A key starting with "$"
/// shows its localised string; any other key shows as it is.
/// </summary>
public class UITextField : MonoBehaviour, IElement
{
    public string localizationKey;

    /// <summary>
    /// The text shown.
    /// </summary>
    public string text;

    public string Identifier { get { return name; } }

    /// <summary>
    /// Shows the text when the field starts, after the menu has loaded the saved language.
    /// </summary>
    void Start()
    {
        Refresh();
    }

    public void Refresh()
    {
        if (localizationKey != null && localizationKey.StartsWith("$"))
        {
            text = Localizer.GetLocalizedString(localizationKey);
        }
        else
        {
            text = localizationKey;
        }
    }
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Turns "$" keys into text in the current language. The tables are the assets
/// Resources/Localization/English and Resources/Localization/Japanese.
/// </summary>
public static class Localizer
{
    /// <summary>
    /// A language's table: key → text.
    /// </summary>
    public class Table : ScriptableObject
    {
        public Dictionary<string, string> strings;
    }

    private static SystemLanguage _language = SystemLanguage.English;
    private static Dictionary<string, string> _strings;

    /// <summary>
    /// Setting it switches the table; texts already shown change when the UI refreshes them.
    /// </summary>
    public static SystemLanguage language
    {
        get { return _language; }
        set
        {
            _language = value;
            _strings = null;
        }
    }

    /// <summary>
    /// The text for a key, or the key itself when the table has no entry for it.
    /// </summary>
    public static string GetLocalizedString(string key)
    {
        if (_strings == null)
        {
            var table = Resources.Load<Table>("Localization/" + _language);
            _strings = table != null ? table.strings : new Dictionary<string, string>();
        }

        string text;
        return _strings.TryGetValue(key, out text) ? text : key;
    }
}

using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// Key/value store for saved settings and progress (bool, int, float or string values). Values
/// change in memory; WriteToDisk writes them to a file under Application.persistentDataPath.
/// The file is read on first use, so a key checked before GameInfo.Load still sees the saved value.
/// </summary>
public static class SaveManager
{
    private static Dictionary<string, object> _data;

    private static string FilePath
    {
        get { return Path.Combine(Application.persistentDataPath, "save.json"); }
    }

    /// <summary>
    /// The store, read from disk the first time it is needed. Each entry is kept on disk as its
    /// type name and its text, so it comes back with the same type.
    /// </summary>
    private static Dictionary<string, object> Data
    {
        get
        {
            if (_data == null)
            {
                _data = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                {
                    var file = JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(FilePath));
                    foreach (var pair in file)
                        _data[pair.Key] = Convert.ChangeType(pair.Value[1], Type.GetType(pair.Value[0]), CultureInfo.InvariantCulture);
                }
            }
            return _data;
        }
    }

    public static bool HasData(string key)
    {
        return Data.ContainsKey(key);
    }

    public static void Save(string key, object value)
    {
        Data[key] = value;
    }

    /// <summary>
    /// The saved value, or null when the key was never saved.
    /// </summary>
    public static object Load(string key)
    {
        object value;
        Data.TryGetValue(key, out value);
        return value;
    }

    public static void WriteToDisk()
    {
        var file = new Dictionary<string, string[]>();
        foreach (var pair in Data)
            file[pair.Key] = new[] { pair.Value.GetType().FullName, Convert.ToString(pair.Value, CultureInfo.InvariantCulture) };
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(FilePath, JsonSerializer.Serialize(file));
    }

    /// <summary>
    /// Forgets every value; the file keeps them until the next WriteToDisk.
    /// </summary>
    public static void Clear()
    {
        _data = new Dictionary<string, object>();
    }
}

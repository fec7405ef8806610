using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The master list of collectibles (asset Resources/Collections/MasterCollections), and the
/// player's unlocked IDs, saved under "ArtCollection" and "MusicCollection" as comma-separated
/// lists.
/// </summary>
public class GameCollection : ScriptableObject
{
    public enum CollectionType
    {
        Art,
        Music
    }

    /// <summary>
    /// Every art ID ("C…") and music ID ("M…") in the game.
    /// </summary>
    public List<string> ArtCollection = new List<string>();
    public List<string> MusicCollection = new List<string>();

    private static string SaveKey(CollectionType type)
    {
        return type + "Collection";
    }

    /// <summary>
    /// Unlocks an ID and saves it to disk; an ID already unlocked is not added again.
    /// </summary>
    public static void AddCollection(CollectionType type, string id)
    {
        var unlocked = new List<string>(UnpackCollection(SaveManager.Load(SaveKey(type)) as string));
        if (unlocked.Contains(id))
            return;

        unlocked.Add(id);
        SaveManager.Save(SaveKey(type), string.Join(",", unlocked.ToArray()));
        SaveManager.WriteToDisk();
    }

    /// <summary>
    /// How many IDs of this type are unlocked.
    /// </summary>
    public static int GetNumCollections(CollectionType type)
    {
        return UnpackCollection(SaveManager.Load(SaveKey(type)) as string).Length;
    }

    /// <summary>
    /// Splits a saved list into its IDs; null or empty gives none.
    /// </summary>
    public static string[] UnpackCollection(string packed)
    {
        if (string.IsNullOrEmpty(packed))
            return new string[0];
        return packed.Split(',');
    }
}

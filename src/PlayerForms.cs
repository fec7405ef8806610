/*
 * Names the four player forms as byte IDs and loads one shared player prefab from Resources on
 * first request.
 */
using UnityEngine;

public static class PlayerForms
{
    private const string formPath = "Prefabs/Player/WonderMomo";

    public const byte Momoko = 0;
    public const byte Wonder = 1;
    public const byte Mama   = 2;
    public const byte WonderMom   = 3;

    private static GameObject _forms;

    public static readonly string[] FormNames = new []{ "Momoko", "Wonder Momo", "Mama", "WonderMom" };
    public static readonly int[]    FormValues = new int[] { Momoko, Wonder, Mama, WonderMom };

    public static bool InWonderForm(byte formID)
    {
        // Odd IDs are Wonder forms: Wonder (1) and WonderMom (3) give true, while Momoko (0) and
        // Mama (2) give false.
        return formID % 2 == 1;
    }
	
	private static void LoadForms()
	{
		_forms = Resources.Load(formPath, typeof(GameObject)) as GameObject;
	}

    /// <summary>
    /// formID does not choose a prefab, so every form returns the same cached object.
    /// </summary>
    public static GameObject GetForm(byte formID)
    {
        if (_forms == null)
            LoadForms();

        return _forms;
    }
}

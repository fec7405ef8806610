using UnityEngine;

/// <summary>
/// The collections windows of the main menu (hub, art, music, special set, art viewer) and the
/// prefabs and art they load.
/// </summary>
public static class MenuCollections
{
	public static void Register()
	{
	}

	public static void Build(MainMenu menu)
	{
	}
}

using UnityEngine;

/// <summary>
/// The options windows of the main menu: options, sound and video, input and the key prompt.
/// </summary>
public static class MenuOptions
{
	public static void Build(MainMenu menu)
	{
	}
}

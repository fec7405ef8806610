using UnityEngine;

/// <summary>
/// The level gimmicks, placed beyond the players' area.
/// </summary>
public static class GimmickScenes
{
	public static void Register()
	{
	}

	public static void Populate()
	{
	}
}

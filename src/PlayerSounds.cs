/// <summary>
/// Names of the sounds and voice lines played for player actions; SoundPlayer plays them by name.
/// </summary>
public static class PlayerSounds
{
	public enum PlayerSoundActions
	{
		HitLand,
		TransformScreenEffect,
		Henshin,
	}

	/// <summary>
	/// Indexed by the PlayerSoundActions value.
	/// </summary>
	private static readonly string[] ActionSounds = new []
	{
		"momo_hit_land",
		"momo_transform_flash",
		string.Empty,
	};

	/// <summary>
	/// Indexed by the PlayerSoundActions value, then by player: Momoko for player one, Mama for
	/// player two.
	/// </summary>
	private static readonly string[][] ActionVoices = new []
	{
		new []{ "momo_voice_hit", "mama_voice_hit" },
		new []{ string.Empty, string.Empty },
		new []{ "momo_voice_henshin", "mama_voice_henshin" },
	};

	public static string GetActionEntrySound(PlayerSoundActions action)
	{
		return ActionSounds[(int)action];
	}

	public static string GetActionEntryVoice(PlayerSoundActions action, Players player)
	{
		return ActionVoices[(int)action][(int)player];
	}
}

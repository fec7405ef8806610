/*
 * Maps each effect action to a prefab path under Resources. The first call loads every prefab
 * once, and each call then instantiates a copy at the given position and rotation. Wherever the
 * Nvidia table has a non-empty entry, that path replaces the standard one.
 */
using UnityEngine;

public static class PlayerEffects
{
	public enum PlayerEffectsActions
	{
		Jump,
		Land,
		Shoot,
		StandingKick,
		JumpKick,
		LowKick,
		AirSplits,
        SplitsKick,
        Typhoon,
        Pose,
        Depower,
        TyphoonVFX,
    }
	
	/// <summary>
	/// Indexed by the integer value of PlayerEffectsActions, so entry order must match the enum
	/// order. A path that fails to load leaves a null slot.
	/// </summary>
	private static readonly string[] PlayerEffectsDictionary = new []
	{
		"FX/Player/Fx_Momo_Jump",
		"FX/Player/Fx_Momo_Land",
		"FX/Player/Fx_Wonder_Wave_Flash",
		"FX/Player/Fx_Momo_St_Kick_Arc",
		"FX/Player/Fx_Momo_Jump_Kick_Arc",
		"FX/Player/Fx_Momo_Crouching_Kick_Arc",
		"FX/Player/Fx_Momo_Splits_Kick_Arc",
		"FX/Player/Fx_Momo_Splits_KickGr_Arc",
        "FX/Player/Fx_Momo_Typhoon",
        "FX/Player/Fx_Pose_1_Trigger",
        "FX/Player/Fx_Momo_Depower",
        "FX/Player/Fx_Typhoon_Booster_Trigger",
    };

    /// <summary>
    /// Must be at least as long as the standard table, because Load reads both with the same index.
    /// </summary>
    private static readonly string[] PlayerNvidiaEffectsDictionary = new[]
    {
        string.Empty,
        string.Empty,
        string.Empty,
        string.Empty,
        string.Empty,
        string.Empty,
        string.Empty,
        string.Empty,
        string.Empty,
        string.Empty,
        "FX/Nvidia/Fx_Momo_Depower_Nvidia",
        "FX/Nvidia/Fx_Typhoon_Booster_Trigger_Nvidia",
    };
	
	private static GameObject[] _persistentEffects = null;

	private static void Load()
	{
        _persistentEffects = new GameObject[PlayerEffectsDictionary.Length];

        for (int i = 0; i < PlayerEffectsDictionary.Length; i++)
        {
            if (string.IsNullOrEmpty(PlayerNvidiaEffectsDictionary[i]))
            {
                _persistentEffects[i] = Resources.Load(PlayerEffectsDictionary[i], typeof(GameObject)) as GameObject;
            }
            else
            {
                _persistentEffects[i] = Resources.Load(PlayerNvidiaEffectsDictionary[i], typeof(GameObject)) as GameObject;
            }
        }
	}

	public static GameObject PlayEffect(PlayerEffectsActions action, Vector2 position)
	{
		return PlayEffect(action, position, Quaternion.identity);
	}
	
	public static GameObject PlayEffect(PlayerEffectsActions action, Vector2 position, Quaternion rotation)
	{
		// The cache is filled only on the first call, so later calls reuse the loaded prefabs.
		if (_persistentEffects == null)
			Load();
		
		return Object.Instantiate(_persistentEffects[(int)action], position, rotation) as GameObject;
	}
}

using UnityEngine;

/// <summary>
/// One attack as set up in the inspector: its name and the health it takes.
/// </summary>
[System.Serializable]
public class Attack
{
  /// <summary>
  /// The attack's name; spike balls look for "Spike Ball" in it.
  /// </summary>
  public string attackName;

  /// <summary>
  /// The health an entity loses when this attack hits it.
  /// </summary>
  public float damage = 1f;
}

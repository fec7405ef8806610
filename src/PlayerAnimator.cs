using UnityEngine;

/// <summary>
/// Handles the animations for the player.
/// </summary>
public class PlayerAnimator : AnimatorBase
{
  /// <summary>
  /// Awake this instance.
  /// </summary>
  protected override void Awake()
  {
    // Adds nothing beyond the base behaviour.
    base.Awake();
  }

  /// <summary>
  /// Start this instance.
  /// </summary>
  protected override void Start()
  {
    base.Start();
  }
}

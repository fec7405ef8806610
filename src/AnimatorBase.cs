using UnityEngine;

/// <summary>
/// Base for the scripts that animate a character's sprite.
/// </summary>
public class AnimatorBase : MonoBehaviour
{
  /// <summary>
  /// The sprite that is animated.
  /// </summary>
  public SpriteRenderer sprite;

  /// <summary>
  /// Awake this instance: finds the sprite among the children.
  /// </summary>
  protected virtual void Awake()
  {
    sprite = GetComponentInChildren<SpriteRenderer>();
  }

  /// <summary>
  /// Start this instance.
  /// </summary>
  protected virtual void Start()
  {
  }
}

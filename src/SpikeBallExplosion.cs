using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Special explosion object for spike balls.
/// </summary>
public class SpikeBallExplosion : MonoBehaviour
{
  /// <summary>
  /// The attack that this explosion does.
  /// </summary>
  public Attack explosionAttack;

  /// <summary>
  /// The time that this started.
  /// </summary>
  public float startTime;

  /// <summary>
  /// The entities that we hit this cycle.
  /// </summary>
  private List<Entity> hitEntities = new List<Entity> ();

  /// <summary>
  /// Start this instance.
  /// </summary>
  private void Start()
  {
    startTime = Time.time;
  }

  /// <summary>
  /// Update this instance.
  /// </summary>
  private void Update()
  {
    // Only this component is removed after 0.1 seconds, so later triggers stop dealing damage
    // while the game object remains.
    if (Time.time - startTime > 0.1)
    {
      Destroy(this);
    }
  }

  /// <summary>
  /// Ons the trigger enter2 d.
  /// </summary>
  /// <param name="collider">Collider.</param>
  private void OnTriggerEnter2D(Collider2D collider)
  {
    ProxyCollider proxy = collider.GetComponent<ProxyCollider>();
    // An entity with several colliders is hit only once by the same explosion.
    if (proxy != null && proxy.entity != null && !hitEntities.Contains (proxy.entity))
    {
      hitEntities.Add (proxy.entity);
      proxy.entity.HitByAttack(explosionAttack);
    }
  }
}

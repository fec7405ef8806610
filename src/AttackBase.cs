using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Base for anything that attacks through hitboxes. A swing lasts while a hitbox's collider is on;
/// each entity the hitbox reaches is hit with the current attack unless it blocked this swing.
/// </summary>
public class AttackBase : MonoBehaviour
{
  /// <summary>
  /// The hitboxes of this attacker (kick, full-screen attack...).
  /// </summary>
  public ProxyCollider[] hitboxes;

  /// <summary>
  /// The attack that the hitboxes deal.
  /// </summary>
  public Attack currentAttack;

  /// <summary>
  /// The hitbox that last reached something.
  /// </summary>
  protected ProxyCollider lastCollider;

  /// <summary>
  /// The entity doing the attack.
  /// </summary>
  protected Entity attackEnt;

  /// <summary>
  /// Instance IDs of the entities that blocked this swing; they are not hit again until it ends.
  /// </summary>
  protected List<int> blockedEntities = new List<int>();

  /// <summary>
  /// Start this instance. (Subclasses may hide Awake, so the setup is done here.)
  /// </summary>
  private void Start()
  {
    attackEnt = GetComponent<Entity>();

    foreach (ProxyCollider hitbox in hitboxes)
    {
      ProxyCollider box = hitbox;
      box.RegisterForTriggerEvent(ProxyCollider.TriggerEvent.Enter, delegate(Collider2D other)
      {
        lastCollider = box;
        EnterTrigger(other);
      });
    }
  }

  /// <summary>
  /// Ends the swing: blocks are forgotten.
  /// </summary>
  public virtual void EndAttack()
  {
    blockedEntities.Clear();
  }

  /// <summary>
  /// Hits the target's entity with the current attack.
  /// </summary>
  public virtual void FireAttack(ProxyCollider target)
  {
    target.entity.HitByAttack(currentAttack, attackEnt);
  }

  /// <summary>
  /// Entrance for the attack trigger area: fires at any other entity that has not blocked this swing.
  /// </summary>
  public virtual void EnterTrigger(Collider2D other)
  {
    ProxyCollider target = other.GetComponent<ProxyCollider>();
    if (target == null || target.entity == null || target.entity == attackEnt)
      return;

    if (blockedEntities.Contains(target.entity.GetInstanceID()))
      return;

    FireAttack(target);
  }
}

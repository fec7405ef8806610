using UnityEngine;

/// <summary>
/// Base of everything that has health and can be hit: players, enemies and hazards. Attacks reach
/// it through a ProxyCollider; when its health runs out it dies.
/// </summary>
public class Entity : MonoBehaviour
{
  /// <summary>
  /// Health as set up in the inspector. An entity with no max health cannot be hurt.
  /// </summary>
  [System.Serializable]
  public class EntityStats
  {
    public float maxHealth;
    public float health;
  }

  /// <summary>
  /// The entity's stats; health starts full.
  /// </summary>
  public EntityStats baseStats = new EntityStats();

  /// <summary>
  /// Awake this instance.
  /// </summary>
  protected virtual void Awake()
  {
    baseStats.health = baseStats.maxHealth;
  }

  /// <summary>
  /// Start this instance.
  /// </summary>
  protected virtual void Start()
  {
  }

  /// <summary>
  /// Update this instance.
  /// </summary>
  protected virtual void Update()
  {
  }

  /// <summary>
  /// Takes the attack's damage. Returns false when the entity was already dead and the hit did
  /// nothing.
  /// </summary>
  public virtual bool HitByAttack(Attack a, Entity hurter = null)
  {
    if (baseStats.health <= 0f)
      return false;

    Hurt(a.damage);
    return true;
  }

  /// <summary>
  /// The entity guarded against the attacker's attack: it takes nothing from it.
  /// </summary>
  public void BlockAttack(Attack a, Entity attacker)
  {
  }

  /// <summary>
  /// Loses health; at zero the entity dies.
  /// </summary>
  protected virtual void Hurt(float damage)
  {
    baseStats.health = Mathf.Max(0f, baseStats.health - damage);

    if (baseStats.health <= 0f)
      Die();
  }

  /// <summary>
  /// Kills this instance: removes it.
  /// </summary>
  protected virtual void Die()
  {
    Destroy(gameObject);
  }
}

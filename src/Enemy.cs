using UnityEngine;

namespace Enemies
{
  /// <summary>
  /// Base for the level's enemies. A state such as EnemyEnter may steer it for a while; otherwise
  /// it walks back and forth around its home. Like any entity it dies when its health is gone.
  /// </summary>
  public class Enemy : MobileEntity
  {
    /// <summary>
    /// What is shown when an enemy comes back.
    /// </summary>
    [System.Serializable]
    public class RespawnInfo
    {
      /// <summary>
      /// The effect spawned where the enemy appears.
      /// </summary>
      public GameObject spawn;
    }

    /// <summary>
    /// Walking speed in units per second.
    /// </summary>
    public float moveSpeed = 2f;

    /// <summary>
    /// How far to each side of its home the enemy walks; 0 keeps it standing.
    /// </summary>
    public float patrolRadius;

    /// <summary>
    /// How far from its spawn point the enemy belongs; battles set it to infinity.
    /// </summary>
    public float spawnRadius = 10f;

    /// <summary>
    /// Whether the enemy may come back; battles turn it off.
    /// </summary>
    public bool canRespawn = true;

    /// <summary>
    /// The respawn settings.
    /// </summary>
    public RespawnInfo respawn = new RespawnInfo();

    /// <summary>
    /// Spawned where the enemy dies (a spike ball's explosion, for one).
    /// </summary>
    public GameObject deathEffect;

    /// <summary>
    /// Moves the enemy.
    /// </summary>
    public MoverBase movement;

    /// <summary>
    /// Animates the enemy's sprite.
    /// </summary>
    public AnimatorBase animManager;

    /// <summary>
    /// The state that steers the enemy for now, or null.
    /// </summary>
    private EnemyEnter overrideState;

    /// <summary>
    /// The centre of the patrol.
    /// </summary>
    private Vector3 home;

    /// <summary>
    /// The side of home the patrol heads to next.
    /// </summary>
    private float patrolSide = 1f;

    /// <summary>
    /// Awake this instance.
    /// </summary>
    protected override void Awake()
    {
      base.Awake();

      movement = GetComponent<MoverBase>();
      animManager = GetComponent<AnimatorBase>();
    }

    /// <summary>
    /// Start this instance.
    /// </summary>
    protected override void Start()
    {
      base.Start();

      home = transform.position;
    }

    /// <summary>
    /// Lets a state steer the enemy; null gives it back its own behaviour around where it stands.
    /// </summary>
    public void SetOverrideState(EnemyEnter state)
    {
      overrideState = state;
      home = transform.position;
    }

    /// <summary>
    /// Sends the enemy walking to the position.
    /// </summary>
    public void SetMovePosition(Vector3 position)
    {
      movement.SetDestination(position);
    }

    /// <summary>
    /// Fixed Update this instance: runs the state or the patrol, then walks.
    /// </summary>
    protected override void FixedUpdate()
    {
      base.FixedUpdate();

      if (overrideState != null)
      {
        overrideState.Update();
      }
      else if (!movement.moving && patrolRadius > 0f)
      {
        patrolSide = -patrolSide;
        movement.SetDestination(new Vector3(home.x + patrolRadius * patrolSide, home.y, home.z));
      }

      movement.Move(moveSpeed);
    }

    /// <summary>
    /// Kills this instance: leaves the death effect behind and removes the enemy.
    /// </summary>
    protected override void Die()
    {
      if (deathEffect)
        Instantiate(deathEffect, transform.position, Quaternion.identity);

      base.Die();
    }
  }
}

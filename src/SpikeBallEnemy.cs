using UnityEngine;

/// <summary>
/// A spike ball enemy. Rocks back and forth and dies when something
/// touches it or hits it.
/// </summary>
public class SpikeBallEnemy : Enemies.Enemy
{
  /// <summary>
  /// The time offset for the rocking motion.
  /// </summary>
  private float rockPhase;

  /// <summary>
  /// Is it dead?
  /// </summary>
  private bool isDead;

  /// <summary>
  /// The rotation speed.
  /// </summary>
  public float rotationSpeed = 2f;

  /// <summary>
  /// The rotation strength.
  /// </summary>
  public float rotationStrength = 10f;

  /// <summary>
  /// Start this instance.
  /// </summary>
  protected override void Start()
  {
    base.Start();

    // A random phase keeps several spike balls from rocking in step.
    rockPhase = Random.Range(0f, 10f);

    GetComponent<MoverBase>().baseCollider.RegisterForTriggerEvent(ProxyCollider.TriggerEvent.Enter, KillTouch);
  }

  /// <summary>
  /// Handles being hit by an attack.
  /// </summary>
  public override bool HitByAttack(Attack a, Entity hurter = null)
  {
    if (isDead)
      return false;

    // Another spike ball's explosion delays this death by 0.15 seconds, so chained explosions go
    // off one after another.
    if (a.attackName.Contains("Spike Ball"))
    {
      //do nuthin. exploding in a bit.
      Timer.CreateTimer(0.15f, Die);
    }
    else
    {
      base.HitByAttack(a, hurter);
      Die();
    }

    // Returns true even when the death is delayed, so the hit still counts as landed.
    return true;
  }

  /// <summary>
  /// Dies when something touches it.
  /// </summary>
  private void KillTouch(Collider2D collider)
  {
    if (isDead)
      return;

    // Touches from WonderHoop or Explosion layers do not kill; explosions are handled through
    // HitByAttack instead.
    if (collider.gameObject.layer != LayerMask.NameToLayer("WonderHoop") && collider.gameObject.layer != LayerMask.NameToLayer("Explosion"))
      Die();
  }

  /// <summary>
  /// Kills this instance.
  /// </summary>
  protected override void Die()
  {
    // The guard makes repeated hits, touches and delayed timers die only once.
    if (isDead)
      return;

    base.Die();

    isDead = true;
  }

  /// <summary>
  /// Fixed Update this instance.
  /// </summary>
  protected override void FixedUpdate()
  {
    base.FixedUpdate();

    rockPhase += Time.deltaTime * rotationSpeed;
    float sinZ = Mathf.Sin(rockPhase) * rotationStrength;
    // The swing stays within plus or minus rotationStrength degrees around the z axis.
    transform.localRotation = Quaternion.AngleAxis(sinZ, Vector3.forward);
  }

  void OnDrawGizmos()
  {
    Gizmos.color = Color.red;
    Gizmos.DrawWireSphere(transform.position, 1.4f);
  }
}

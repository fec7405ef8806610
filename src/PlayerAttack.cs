using UnityEngine;

/// <summary>
/// Handles the attack for the player.
/// </summary>
public class PlayerAttack : AttackBase
{
  /// <summary>
  /// The attacking player's ID; picks the hit voice.
  /// </summary>
  private Players playerID;

  /// <summary>
  /// Gets or sets the attack count.
  /// </summary>
  /// <value>The attack count.</value>
  private int attackCountValue = 0;
  /// <summary>
  /// Counts enemies this swing left at zero health; it is reset when the attack ends.
  /// </summary>
  public int attackCount
  {
    get
    {
      return attackCountValue;
    }
    private set
    {
      attackCountValue = value;
    }
  }


  /// <summary>
  /// The guard count.
  /// </summary>
  private Collider2D[] guardCounter = new Collider2D[1];

  /// <summary>
  /// Awake this instance.
  /// </summary>
  public void Awake()
  {
    playerID = GetComponent<PlayerController>().playerID;
  }

  /// <summary>
  /// Ends the attack.
  /// </summary>
  public override void EndAttack()
  {
    base.EndAttack();

    attackCount = 0;
  }

  /// <summary>
  /// Handes the Firing of the attack.
  /// </summary>
  /// <param name="pCol">The collider that was hit.</param>
  public override void FireAttack(ProxyCollider pCol)
  {
    Rect rect = lastCollider.bounds;
    Vector2 min = new Vector2(rect.x, rect.y);
    Vector2 max = new Vector2(rect.xMax, rect.yMax);

    int guardMask = 1 << LayerMask.NameToLayer("EnemyGuard");
    // Any EnemyGuard collider inside the attack bounds blocks the hit, even a guard on a different
    // enemy.
    int guardCount = Physics2D.OverlapAreaNonAlloc(min, max, guardCounter, guardMask);

    if (guardCount > 0)
    {
      // Recording the blocked entity's instance ID marks it for the base attack logic.
      blockedEntities.Add(pCol.entity.GetInstanceID());

      pCol.entity.BlockAttack(currentAttack, attackEnt);
    }
    else
    {
      base.FireAttack(pCol);

      // Entities with no max health are never counted as kills.
      if (pCol.entity.baseStats.maxHealth > 0f)
      {
        if (pCol.entity.baseStats.health <= 0)
        {
          attackCount += 1;
        }
      }


      SoundPlayer.PlaySound(PlayerSounds.GetActionEntrySound(PlayerSounds.PlayerSoundActions.HitLand));
      SoundPlayer.PlaySound(PlayerSounds.GetActionEntryVoice(PlayerSounds.PlayerSoundActions.HitLand, playerID));
    }
  }

  /// <summary>
  /// Entrance for the attack trigger area.
  /// </summary>
  /// <param name="other">Other.</param>
  public override void EnterTrigger(Collider2D other)
  {
    base.EnterTrigger(other);
  }
}

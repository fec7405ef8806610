using UnityEngine;

/// <summary>
/// A player's avatar. Reads that player's buttons (suffix playerID + 1), walks, jumps and kicks
/// inside the level bounds, and holds the health and wonder meter that the spawner carries from
/// level to level. What happens to it reaches listeners through the spawner's player events.
/// </summary>
public class PlayerController : MobileEntity
{
  /// <summary>
  /// Which player this is; the spawner sets it after Awake.
  /// </summary>
  public Players playerID;

  /// <summary>
  /// The spawner that made this player and sends its events.
  /// </summary>
  public PlayerSpawner Spawner;

  /// <summary>
  /// Wonder from 0 to 100. Any wonder allows the change into Wonder form; a full meter makes it a
  /// typhoon.
  /// </summary>
  public float wonderMeter;

  /// <summary>
  /// Wonder gained for each enemy a kick finishes.
  /// </summary>
  public float wonderPerKill = 10f;

  /// <summary>
  /// Wonder spent per second in Wonder form once the hoop is on; at empty the player changes back.
  /// </summary>
  public float wonderDrain = 5f;

  /// <summary>
  /// The hoop carried in Wonder form.
  /// </summary>
  public WonderHoop projectile;

  public PlayerState _playerState = PlayerState.Idle;

  /// <summary>
  /// Seconds of unpaused play since the level started.
  /// </summary>
  public float levelTime;

  /// <summary>
  /// The way the player last walked: 1 for right, -1 for left. Its shots fly this way.
  /// </summary>
  public float facing = 1f;

  public float walkSpeed = 4f;
  public float jumpSpeed = 10f;
  public float gravity = 30f;

  /// <summary>
  /// How long the kick's hitboxes stay on.
  /// </summary>
  public float kickTime = 0.25f;

  private byte currentForm;
  private bool hasControl = true;
  private bool grounded;
  private bool finished;
  private float verticalSpeed;
  private float kickTimer;
  private PlayerAttack attack;

  public byte CurrentForm
  {
    get
    {
      return currentForm;
    }
  }

  /// <summary>
  /// True for Momoko and her Wonder form, false for Mama and WonderMom.
  /// </summary>
  public bool IsMomoko
  {
    get
    {
      return currentForm == PlayerForms.Momoko || currentForm == PlayerForms.Wonder;
    }
  }

  /// <summary>
  /// Awake this instance.
  /// </summary>
  protected override void Awake()
  {
    base.Awake();

    attack = GetComponent<PlayerAttack>();
  }

  public void SetPlayerForm(byte formID, bool animate)
  {
    // Leaving Wonder form shows the power going.
    if (animate && PlayerForms.InWonderForm(currentForm) && !PlayerForms.InWonderForm(formID))
      PlayerEffects.PlayEffect(PlayerEffects.PlayerEffectsActions.Depower, transform.position);

    currentForm = formID;
  }

  public void SetHealth(float health)
  {
    baseStats.health = Mathf.Clamp(health, 0f, baseStats.maxHealth);
    Spawner.SetEvent(playerID, PlayerMessages.HealthChanged);

    if (baseStats.health <= 0f)
      Die();
  }

  /// <summary>
  /// Adds wonder (or takes it, when negative).
  /// </summary>
  public void Energize(float wonder)
  {
    wonderMeter = Mathf.Clamp(wonderMeter + wonder, 0f, 100f);
    Spawner.SetEvent(playerID, PlayerMessages.WonderChanged);
  }

  /// <summary>
  /// Gives or takes the player's control. Control given back to a dead player is a continue: it
  /// comes back at full health.
  /// </summary>
  public void SetControl(bool control)
  {
    hasControl = control;

    if (control && baseStats.health <= 0f)
      SetHealth(baseStats.maxHealth);
  }

  /// <summary>
  /// Strikes the victory pose.
  /// </summary>
  public void Pose()
  {
    PlayerEffects.PlayEffect(PlayerEffects.PlayerEffectsActions.Pose, transform.position);
  }

  protected override void Hurt(float damage)
  {
    SetHealth(baseStats.health - damage);
  }

  /// <summary>
  /// The player stays where it fell, without control, until a continue.
  /// </summary>
  protected override void Die()
  {
    hasControl = false;
    _playerState = PlayerState.Dead;
    Spawner.SetEvent(playerID, PlayerMessages.Death);
  }

  /// <summary>
  /// Update this instance.
  /// </summary>
  protected override void Update()
  {
    base.Update();

    string suffix = ((int)playerID + 1).ToString();

    // A token can go in at any time, the game over countdown included.
    if (cInput.GetButtonDown("Token" + suffix))
      GameInfo.UseToken();

    if (PauseManager.IsPaused(PauseManager.EntityMask.Player))
      return;

    if (!PauseManager.IsPaused(PauseManager.EntityMask.Game))
      levelTime += Time.deltaTime;

    if (kickTimer > 0f)
    {
      kickTimer -= Time.deltaTime;
      if (kickTimer <= 0f)
      {
        SetHitboxes(false);
        if (attack.attackCount > 0)
          Energize(attack.attackCount * wonderPerKill);
        attack.EndAttack();
      }
    }

    if (PlayerForms.InWonderForm(currentForm) && projectile)
    {
      Energize(-wonderDrain * Time.deltaTime);
      if (wonderMeter <= 0f)
        Spawner.TransformPlayer(playerID);
    }

    float move = 0f;
    if (hasControl && !MomoInput.MenuMode)
    {
      // The transformation pauses all but the players; it takes no pause and no second henshin.
      if (!PauseManager.IsPaused(PauseManager.EntityMask.All))
      {
        if (cInput.GetButtonDown("Pause" + suffix) && !GameUI.Instance.IsWindowOpen(GameHUDBase.gameOverWindow))
          PauseManager.PauseEntities(PauseManager.EntityMask.Game);

        if (cInput.GetButtonDown("Henshin" + suffix))
        {
          if (PlayerForms.InWonderForm(currentForm) || wonderMeter > 0f)
            Spawner.TransformPlayer(playerID);
          else
            SoundPlayer.PlaySound("momo_cant_transform");
        }
      }

      if (cInput.GetButtonDown("Shoot" + suffix) && PlayerProjectile.Spawn(playerID))
        PlayerEffects.PlayEffect(PlayerEffects.PlayerEffectsActions.Shoot, transform.position);

      if (cInput.GetButtonDown("Kick" + suffix) && kickTimer <= 0f)
      {
        kickTimer = kickTime;
        SetHitboxes(true);
        PlayerEffects.PlayEffect(PlayerEffects.PlayerEffectsActions.StandingKick, transform.position);
      }

      if (cInput.GetButtonDown("Pose" + suffix))
        Pose();

      if (cInput.GetButtonDown("Jump" + suffix) && grounded)
      {
        verticalSpeed = jumpSpeed;
        PlayerEffects.PlayEffect(PlayerEffects.PlayerEffectsActions.Jump, transform.position);
      }

      if (cInput.GetButton("Left" + suffix))
        move -= 1f;
      if (cInput.GetButton("Right" + suffix))
        move += 1f;
    }

    if (move != 0f)
      facing = move;
    Move(move);

    if (hasControl)
      _playerState = (grounded && move == 0f && kickTimer <= 0f) ? PlayerState.Idle : PlayerState.Moving;
  }

  /// <summary>
  /// Walks and falls, landing on Ground and UnpathableGround, inside the level bounds. Falling
  /// into a pit puts the player back at the spawner; reaching the level's exit finishes it.
  /// </summary>
  private void Move(float move)
  {
    Vector3 position = transform.position;
    LevelInfo.LevelBounds bounds = LevelInfo.singleton.levelBounds;
    position.x = Mathf.Clamp(position.x + move * walkSpeed * Time.deltaTime, bounds.leftBounds, bounds.rightBounds);

    verticalSpeed -= gravity * Time.deltaTime;
    grounded = false;
    if (verticalSpeed <= 0f)
    {
      int groundMask = 1 << LayerMask.NameToLayer("Ground") | 1 << LayerMask.NameToLayer("UnpathableGround");
      RaycastHit2D hit = Physics2D.Raycast(position + new Vector3(0f, 0.1f), new Vector2(0f, -1f), 0.1f - verticalSpeed * Time.deltaTime, groundMask);
      if (hit)
      {
        grounded = true;
        verticalSpeed = 0f;
        position.y = hit.point.y;
      }
    }
    position.y += verticalSpeed * Time.deltaTime;

    if (position.y < LevelInfo.LevelData.pitHeight)
    {
      position = Spawner.transform.position;
      verticalSpeed = 0f;
      Spawner.SetEvent(playerID, PlayerMessages.Pit);
    }
    transform.position = position;

    if (!finished && position.x >= LevelInfo.LevelData.exitPosition)
    {
      finished = true;
      SetControl(false);
      Pose();
      Spawner.SetEvent(playerID, PlayerMessages.FinishedLevel);
    }
  }

  /// <summary>
  /// Turns the kick's hitboxes on or off; while on, they hit what they touch.
  /// </summary>
  private void SetHitboxes(bool on)
  {
    foreach (ProxyCollider hitbox in attack.hitboxes)
      hitbox.GetComponent<Collider2D>().enabled = on;
  }
}

using UnityEngine;

/// <summary>
/// Simulates a laser gate. Hurts anything that it touches.
/// </summary>
public class LaserGate : MobileEntity
{
  /// <summary>
  /// How frequently a tick happens.
  /// </summary>
  private const float timePerTick = 0.5f;

  /// <summary>
  /// The count of ticks on the clock.
  /// </summary>
  public const byte ticksOnClock = 1;

  /// <summary>
  /// The tic at which this is at.
  /// </summary>
  private byte currentTick;

  /// <summary>
  /// The collider for when the gate is on and should hit the player.
  /// </summary>
  public Collider2D colliderOn;

  /// <summary>
  /// The collider for when the gate is on and should not hit the player.
  /// </summary>
  public Collider2D colliderOff;

  /// <summary>
  /// The renderer where the visible beam lives.
  /// </summary>
  public SpriteRenderer beamRenderer;

  /// <summary>
  /// The top end of the beam renderer.
  /// </summary>
  public SpriteRenderer beamEndTopRenderer;

  /// <summary>
  /// If true, the gate is on.
  /// </summary>
  public bool isOn;

  /// <summary>
  /// If true, the safe collider is on when active.
  /// </summary>
  public bool doesHaveOffCollider;

  /// <summary>
  /// The animator for the laser gate.
  /// </summary>
  private Animator gateAnimator;

  /// <summary>
  /// The raycast source we spawn the raycast from.
  /// </summary>
  public Transform raycastSource;

  /// <summary>
  /// The end hit point of the raycast.
  /// </summary>
  public Transform raycastEnd;

  /// <summary>
  /// The distance weighting for where the beam is still visible.
  /// </summary>
  public float visibilityRange;

  /// <summary>
  /// The time since we started the clock.
  /// </summary>
  private float clockStart;

  /// <summary>
  /// The on thickness for collisions.
  /// </summary>
  public float onCollisionThickness = 0.15f;

  /// <summary>
  /// The off thickness for collisions.
  /// </summary>
  public float offCollisionThickness = 0.1f;

  /// <summary>
  /// The max distance for the beam. Stops after this amount.
  /// </summary>
  public float maxDistance = 1000f;

  /// <summary>
  /// The tick for in which the beam activates.
  /// </summary>
  public byte activeTick = 8;

  /// <summary>
  /// The tick for in which the beam deactivates.
  /// </summary>
  public byte deactiveTick = 8;

  /// <summary>
  /// Is it visible or is the player too far from the beam.
  /// </summary>
  private bool isVisible;

  /// <summary>
  /// Awake this instance.
  /// </summary>
  protected override void Awake()
  {
    base.Awake();

    beamRenderer.gameObject.SetActive(true);

    InitLaser();

    // The off collider is only used when doesHaveOffCollider is set, and only while the gate is
    // on.
    colliderOff.enabled = doesHaveOffCollider && isOn;
    colliderOn.enabled = isOn;
    beamRenderer.enabled = isOn;

    gateAnimator = GetComponent<Animator>();
    gateAnimator.SetBool("Active", isOn);
  }

  protected override void Start()
  {
    base.Start();

    clockStart = Time.time;

    PlayerSpawner.RegisterForEvent(Players.Any, PlayerMessages.FinishedLevel, OnLevelFinish);
  }

  public void OnLevelFinish()
  {
    // Forces the beam off and stops Update so the clock no longer ticks after the level ends.
    ToggleGate(false);
    enabled = false;
  }

  /// <summary>
  /// Update this instance.
  /// </summary>
  protected override void Update()
  {
    base.Update();

    // While paused the clock is not advanced, but Time.time keeps running, so the first tick after
    // unpausing comes at once.
    if (PauseManager.IsPaused(PauseManager.EntityMask.ToyCannons))
    {
      return;
    }

    // Visibility only compares horizontal distance from the camera target, widened by the camera's
    // half-view distance.
    float distanceForVisibility = visibilityRange + GameCamera.singleton.viewWidth;
    if (Mathf.Abs(GameCamera.singleton.baseTargetPosition.x - transform.position.x) < distanceForVisibility)
      isVisible = true;
    else
      isVisible = false;

    if (Time.time - clockStart >= timePerTick)
      DoTick();
  }

  /// <summary>
  /// Does a tick on the clock.
  /// </summary>
  private void DoTick()
  {
    // The clock runs ticks 0 through 8, so nine ticks of 0.5 seconds make a 4.5 second cycle;
    // activeTick and deactiveTick only fire if set within 0..8.
    if (currentTick >= 8)
    {
      currentTick = 0;
    }
    else
    {
      currentTick++;

      // The beep plays on every counting tick while the gate is off and near the camera, never on
      // the wrap back to zero.
      if (!isOn && isVisible)
        SoundPlayer.PlaySound("momo_laser_trap_beep");
    }

    // The clock restarts from the time of this tick, not from the scheduled time, so frame
    // lateness adds up across ticks.
    clockStart = Time.time;
    
    if (isVisible)
    {
      // The warning plays one tick ahead of the switch; with activeTick 0 the byte math gives -1,
      // so that warning never sounds.
      if (currentTick == activeTick - 1 || currentTick == deactiveTick - 1)
      {
        if (isOn)
        {
          SoundPlayer.PlaySound("momo_laser_trap_deactivate");
        }
        else
        {
          SoundPlayer.PlaySound("momo_laser_trap_activate");
        }
      }
    }

    // When both ticks are equal, as with the defaults of 8, the gate flips state once per cycle
    // instead of being forced on or off.
    if (currentTick == activeTick && currentTick == deactiveTick)
    {
      ToggleGate();
    } 
    else if (currentTick == activeTick)
    {
      ToggleGate(true);
    } 
    else if (currentTick == deactiveTick)
    {
      ToggleGate(false);
    }
  }

  /// <summary>
  /// Toggles the laser gate on or off.
  /// </summary>
  private void ToggleGate()
  {
    // Unlike ToggleGate(bool), this path leaves raycastEnd's active state unchanged.
    isOn = !isOn;

    colliderOn.enabled = isOn;
    if (doesHaveOffCollider)
      colliderOff.enabled = isOn;

    beamRenderer.enabled = isOn;

    gateAnimator.SetBool("Active", isOn);
  }

  /// <summary>
  /// Toggles the laser gate on or off, using the value.
  /// </summary>
  private void ToggleGate(bool value)
  {
    isOn = value;

    colliderOn.enabled = isOn;
    if (doesHaveOffCollider)
      colliderOff.enabled = isOn;

    beamRenderer.enabled = isOn;
    // The end marker is shown only while the beam is on.
    raycastEnd.gameObject.SetActive(value);

    gateAnimator.SetBool("Active", isOn);
  }

  /// <summary>
  /// OnDrawGizmos this instance.
  /// </summary>
  void OnDrawGizmos()
  {
    if (raycastSource == null || raycastEnd == null)
      return;

    // Runs the raycast in the editor too, so the gizmo and colliders follow the level geometry
    // while editing.
    InitLaser();

    Gizmos.color = Color.red;
    Gizmos.DrawLine(raycastEnd.position, raycastSource.position);

    Gizmos.DrawWireSphere(raycastSource.position, 0.25f);
    Gizmos.DrawWireSphere(raycastEnd.position, 0.25f);
  }

  /// <summary>
  /// Inits the laser.
  /// </summary>
  private void InitLaser()
  {
    int groundLayer = LayerMask.NameToLayer("Ground");
    int unpathableGroundLayer = LayerMask.NameToLayer("UnpathableGround");

    // Only Ground and UnpathableGround stop the beam; entities do not shorten it.
    RaycastHit2D hit = Physics2D.Raycast(raycastSource.position, transform.up, maxDistance, (1 << groundLayer | 1 << unpathableGroundLayer));
    if (hit)
    {
      raycastEnd.transform.position = hit.point;
    }
    else
    {
      // With no hit the beam runs the full maxDistance along the gate's up axis.
      raycastEnd.transform.position = transform.up * maxDistance + transform.position;
    }

    InitCollisionBeam(colliderOn, onCollisionThickness);
    InitCollisionBeam(colliderOff, offCollisionThickness);

    // The beam sprite is stretched 50 times the beam length along y, so its sprite is assumed
    // sized to match that factor.
    Vector3 scale = new Vector3(1f, 50f, 1f);
    scale.y *= (raycastSource.transform.position - raycastEnd.transform.position).magnitude;
    beamRenderer.transform.localScale = scale;
  }

  private void InitCollisionBeam(Collider2D collider, float xSize)
  {
    // The collider must be a BoxCollider2D; any other type makes the cast return null.
    BoxCollider2D beamCollider = collider as BoxCollider2D;
    beamCollider.center = Vector2.zero;
	beamCollider.size = new Vector2(xSize, (raycastSource.transform.position - raycastEnd.transform.position).magnitude);
	// Centering the collider's object between source and end moves the whole collider transform.
	beamCollider.transform.position = (raycastEnd.transform.position + raycastSource.transform.position) * 0.5f;
  }
}

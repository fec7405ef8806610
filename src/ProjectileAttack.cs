using UnityEngine;

/// <summary>
/// A player's shot. It flies the way its player last walked and hits the first entity other than a
/// player that its hitbox reaches; on a hit, or once it is out of the camera's view, it switches
/// itself off, so that PlayerProjectile fires it again.
/// </summary>
public class ProjectileAttack : AttackBase
{
  /// <summary>
  /// The player whose shot this is.
  /// </summary>
  public Players player;

  /// <summary>
  /// Units a second.
  /// </summary>
  public float speed = 12f;

  /// <summary>
  /// 1 for right, -1 for left; taken from the player each time the shot is fired.
  /// </summary>
  private float direction;

  /// <summary>
  /// Fired (made, or switched on again): it takes the way its player faces.
  /// </summary>
  private void OnEnable()
  {
    direction = PlayerSpawner.GetPlayer(player).facing;
  }

  /// <summary>
  /// Update this instance.
  /// </summary>
  private void Update()
  {
    transform.position += new Vector3(direction * speed * Time.deltaTime, 0f);

    GameCamera view = GameCamera.singleton;
    if (Mathf.Abs(transform.position.x - view.cameraCenter.x) > view.viewWidth)
      gameObject.SetActive(false);
  }

  /// <summary>
  /// Hits anything but a player, and is spent.
  /// </summary>
  public override void FireAttack(ProxyCollider target)
  {
    if (target.entity is PlayerController)
      return;

    base.FireAttack(target);
    gameObject.SetActive(false);
  }
}

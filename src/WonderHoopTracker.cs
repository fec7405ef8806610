using UnityEngine;

/// <summary>
/// Marks where a player's hoop is: while a hoop is assigned it stays on it. One per player in a
/// level scene.
/// </summary>
public class WonderHoopTracker : MonoBehaviour
{
  public static WonderHoopTracker HoopOne;
  public static WonderHoopTracker HoopTwo;

  /// <summary>
  /// The player whose hoop this tracks.
  /// </summary>
  public Players player;

  /// <summary>
  /// The tracked hoop, or null.
  /// </summary>
  private GameObject hoop;

  /// <summary>
  /// Awake this instance.
  /// </summary>
  private void Awake()
  {
    if (player == Players.Two)
      HoopTwo = this;
    else
      HoopOne = this;
  }

  public void AssignHoop(GameObject hoop)
  {
    this.hoop = hoop;
  }

  /// <summary>
  /// Stops tracking; the hoop may already be gone.
  /// </summary>
  public void RemoveHoop()
  {
    hoop = null;
  }

  /// <summary>
  /// Late Update this instance.
  /// </summary>
  private void LateUpdate()
  {
    if (hoop)
      transform.position = hoop.transform.position;
  }
}

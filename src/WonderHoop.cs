using UnityEngine;

/// <summary>
/// The hoop a player carries in Wonder form. It rides on its owner.
/// </summary>
public class WonderHoop : MonoBehaviour
{
  /// <summary>
  /// The owning player; setting it puts the hoop on that player.
  /// </summary>
  public Players owner
  {
    set
    {
      transform.parent = PlayerSpawner.GetPlayer(value).transform;
    }
  }

  /// <summary>
  /// Removes the hoop.
  /// </summary>
  public void Destroy()
  {
    Destroy(gameObject);
  }
}

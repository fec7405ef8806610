using UnityEngine;

/// <summary>
/// The hoop a player carries in Wonder form. It rides on its owner.
/// </summary>
public class WonderHoop : MonoBehaviour
{
  /// <summary>
  /// The owning player.
  /// </summary>
  private Players _owner;

  /// <summary>
  /// Gets or sets the owner; setting it puts the hoop on that player.
  /// </summary>
  public Players owner
  {
    get
    {
      return _owner;
    }
    set
    {
      _owner = value;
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

using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Moves its object in a straight line to a destination and tells whoever asked once it arrives.
/// </summary>
public class MoverBase : MonoBehaviour
{
  /// <summary>
  /// The collider of the body that is moved.
  /// </summary>
  public ProxyCollider baseCollider;

  /// <summary>
  /// Where the object is going.
  /// </summary>
  private Vector3 destination;

  /// <summary>
  /// True until the destination is reached.
  /// </summary>
  public bool moving { get; private set; }

  /// <summary>
  /// Called once on arrival, then forgotten.
  /// </summary>
  private List<System.Action> destinationCallbacks = new List<System.Action>();

  /// <summary>
  /// Sets where to go.
  /// </summary>
  public void SetDestination(Vector3 position)
  {
    destination = position;
    moving = true;
  }

  /// <summary>
  /// Adds a callback for the arrival at the current destination.
  /// </summary>
  public void AddDestinationCallback(System.Action callback)
  {
    destinationCallbacks.Add(callback);
  }

  /// <summary>
  /// Moves up to speed times the frame time toward the destination.
  /// </summary>
  public void Move(float speed)
  {
    if (!moving)
      return;

    float distance = Vector3.Distance(transform.position, destination);
    float step = speed * Time.deltaTime;
    if (distance > step)
    {
      transform.position = Vector3.Lerp(transform.position, destination, step / distance);
      return;
    }

    transform.position = destination;
    moving = false;

    List<System.Action> callbacks = new List<System.Action>(destinationCallbacks);
    destinationCallbacks.Clear();
    foreach (System.Action callback in callbacks)
    {
      callback();
    }
  }
}

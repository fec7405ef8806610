using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Sits beside a 2D collider and stands for an entity: attacks and explosions find the entity
/// through it, and other scripts hear its trigger events.
/// </summary>
public class ProxyCollider : MonoBehaviour
{
  /// <summary>
  /// The trigger events a script can register for.
  /// </summary>
  public enum TriggerEvent
  {
    Enter,
    Stay,
    Exit
  }

  /// <summary>
  /// The entity this collider belongs to; null for colliders that stand for no entity.
  /// </summary>
  public Entity entity;

  /// <summary>
  /// The callbacks registered for each trigger event.
  /// </summary>
  private Dictionary<TriggerEvent, Action<Collider2D>> triggerCallbacks = new Dictionary<TriggerEvent, Action<Collider2D>>();

  /// <summary>
  /// Gets the world area the collider covers (a circle gives its enclosing square).
  /// </summary>
  public Rect bounds
  {
    get
    {
      Vector3 position = transform.position;
      BoxCollider2D box = GetComponent<BoxCollider2D>();
      if (box != null)
      {
        return new Rect(position.x + box.center.x - box.size.x / 2f, position.y + box.center.y - box.size.y / 2f, box.size.x, box.size.y);
      }

      float radius = GetComponent<CircleCollider2D>().radius;
      return new Rect(position.x - radius, position.y - radius, radius * 2f, radius * 2f);
    }
  }

  /// <summary>
  /// Registers a callback that is called with the other collider whenever the event happens.
  /// </summary>
  public void RegisterForTriggerEvent(TriggerEvent triggerEvent, Action<Collider2D> callback)
  {
    Action<Collider2D> callbacks;
    triggerCallbacks.TryGetValue(triggerEvent, out callbacks);
    triggerCallbacks[triggerEvent] = callbacks + callback;
  }

  /// <summary>
  /// Calls the callbacks registered for the event.
  /// </summary>
  private void SendTriggerEvent(TriggerEvent triggerEvent, Collider2D other)
  {
    Action<Collider2D> callbacks;
    if (triggerCallbacks.TryGetValue(triggerEvent, out callbacks))
    {
      callbacks(other);
    }
  }

  private void OnTriggerEnter2D(Collider2D other)
  {
    SendTriggerEvent(TriggerEvent.Enter, other);
  }

  private void OnTriggerStay2D(Collider2D other)
  {
    SendTriggerEvent(TriggerEvent.Stay, other);
  }

  private void OnTriggerExit2D(Collider2D other)
  {
    SendTriggerEvent(TriggerEvent.Exit, other);
  }
}

/// <summary>
/// An entity that moves; its movement runs in the fixed physics step.
/// </summary>
public class MobileEntity : Entity
{
  /// <summary>
  /// Fixed Update this instance.
  /// </summary>
  protected virtual void FixedUpdate()
  {
  }
}

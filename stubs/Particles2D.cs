// Stand-in for the third-party 2D particle emitter (Particles2D).
using UnityEngine;

/// <summary>
/// A 2D particle emitter. Only its emitting switch is kept; no particles are drawn.
/// </summary>
public class Particles2D : MonoBehaviour
{
  /// <summary>
  /// True while the emitter sends out new particles.
  /// </summary>
  public bool emitting = true;

  /// <summary>
  /// Stops new particles; those already out fade on their own.
  /// </summary>
  public void StopEmitting()
  {
    emitting = false;
  }
}

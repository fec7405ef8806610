namespace Enemies
{
  /// <summary>
  /// The state of an enemy entering a fight: it walks to its move position and is then left to its
  /// own behaviour from there.
  /// </summary>
  public class EnemyEnter
  {
    /// <summary>
    /// The enemy that enters.
    /// </summary>
    private Enemy enemy;

    public EnemyEnter(Enemy e)
    {
      enemy = e;
    }

    /// <summary>
    /// Runs each physics step while the state is set; ends it once the enemy has arrived.
    /// </summary>
    public void Update()
    {
      if (!enemy.movement.moving)
        enemy.SetOverrideState(null);
    }
  }
}

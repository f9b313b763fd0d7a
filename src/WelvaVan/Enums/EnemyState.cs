/// <summary>
/// Eight enemy states numbered 0 to 7; the default value is Spawning.
/// </summary>
public enum EnemyState
{
    Spawning,
    Moving,
    Aiming,
    Holding,
    Attacking,
    Dead,
    Hurt,
    Pushed
}

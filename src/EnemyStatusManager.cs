/// <summary>
/// The enemies' status, as PlayerStatusManager is the player's.
/// </summary>
public class EnemyStatusManager : StatusManager
{
}

/// <summary>
/// Whether a spawn produces an enemy (0) or a friend (1).
/// </summary>
public enum SpawnType
{
    Enemy,
    Friend
}

/// <summary>
/// Three enemy ranks: Normal is 0, Elite is 1, Boss is 2.
/// </summary>
public enum EnemyType
{
    Normal,
    Elite,
    Boss
}

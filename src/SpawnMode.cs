/// <summary>
/// Spawn modes numbered 0 to 2, with END as the last member.
/// </summary>
public enum SpawnMode
{
    Default,
    Inifity,
    END
}

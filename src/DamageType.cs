/// <summary>
/// Three damage kinds. Normal is 0 and so is the default value.
/// </summary>
public enum DamageType
{
    Normal,
    Explosive,
    Penetration
}

/// <summary>
/// Skill kinds, with None at 0 and Unknow last at 3.
/// </summary>
public enum SkillType
{
    None,
    Defend,
    SlowMotion,
    Unknow
}

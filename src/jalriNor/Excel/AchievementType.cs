/*
 * Seven achievement kinds, with None at 0 as the default.
 */
namespace jalriNor.Excel
{
    public enum AchievementType
    {
        None,
        Kill,
        Mission,
        Headshot,
        Assasin,
        KillElite,
        Bow
    }
}

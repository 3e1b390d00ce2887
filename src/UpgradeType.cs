/// <summary>
/// Upgrade targets. Unknow is 0, so an unset value reads as Unknow.
/// </summary>
public enum UpgradeType
{
    Unknow,
    Arrow,
    Bow
}

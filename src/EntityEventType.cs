/// <summary>
/// Twelve entity event kinds numbered 0 to 11, ending with Unknow.
/// </summary>
public enum EntityEventType
{
    Delay,
    Defend,
    Attack,
    Move,
    SubEvents,
    MoveToRamdomTarget,
    LeftSideAttackLoop,
    RightSideAttackLoop,
    Walk,
    PlayRandomIdle,
    PlayAnimation,
    Unknow
}

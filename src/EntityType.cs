/// <summary>
/// Six entity categories numbered 0 to 5, with Player as the zero default.
/// </summary>
public enum EntityType
{
    Player,
    Enemy,
    Friend,
    Item,
    Environment,
    Unkown
}

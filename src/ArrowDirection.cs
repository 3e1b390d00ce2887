/// <summary>
/// Eight directions whose values step by 45, with left-side directions positive and right-side ones
/// negative.
/// </summary>
public enum ArrowDirection
{
    Top = 0,
    TopLeft = 45,
    TopRight = -45,
    Left = 90,
    Right = -90,
    Bottom = 180,
    BottomLeft = 135,
    BottomRight = -135
}

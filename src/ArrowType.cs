/// <summary>
/// Four arrow shot kinds, numbered 0 to 3 in declared order.
/// </summary>
public enum ArrowType
{
	NormalShot,
	ExplosiveShot,
	SplitShot,
	Penetration
}

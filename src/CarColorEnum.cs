/// <summary>
/// Car color choices; values are explicit and leave gaps between groups.
/// </summary>
public enum CarColorEnum
{
	FerrariRed = 0,
	Green = 1,
	Special1 = 20,
	Special2 = 21,
	ArmorCamo1 = 22,
	ArmorCamo2 = 23,
	ChristmasGreenSnow = 606,
	Limit = 999,
}

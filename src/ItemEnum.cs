/// <summary>
/// Item kinds with explicit values from zero to five.
/// </summary>
public enum ItemEnum
{
	Boost = 0,
	Magnet = 1,
	Hp = 2,
	Mulfactor = 3,
	DoubleShoot = 4,
	DoubleCoin = 5,
}

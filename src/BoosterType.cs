/// <summary>
/// Booster kinds, with explicit integer values from zero to six.
/// </summary>
public enum BoosterType
{
	Shield = 0,
	SuperWeapon = 1,
	MultiphyPoint = 2,
	RecoverFullHP = 3,
	X2Stats = 4,
	X2Drones = 5,
	Limit = 6,
}

/// <summary>
/// Weapon slots; None follows Turret and so has the value four.
/// </summary>
public enum WeaponEnum
{
	Main = 0,
	Side = 1,
	Armor = 2,
	Turret = 3,
	None,
}

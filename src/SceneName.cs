/// <summary>
/// Each value's name is the scene name used to register and load it.
/// </summary>
public enum SceneName
{
	MainMenu,
	InGame,
	Road,
	UpgradeCar,
	Drone,
}

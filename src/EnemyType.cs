/// <summary>
/// Enemy vehicle kinds, numbered from zero; Pools matches these names against PoolObject names.
/// </summary>
public enum EnemyType
{
	WeakCar,
	MediumCar,
	StrongCar,
	FuelTruck,
	ArmoredTruck,
	PoliceCar,
	AmbulanceCar,
	Taxi,
	StrongCar2,
	StrongCar3,
	Dualie,
	ArmyTruck,
	Train,
}

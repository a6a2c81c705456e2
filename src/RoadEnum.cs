/// <summary>
/// Road kinds, numbered from zero in declaration order.
/// </summary>
public enum RoadEnum
{
	Red_1 = 0,
	Red_2,
	Red_3,
	Red_4,
	BlueViolet_1,
	DarkGray_1,
	Road6,
	Road7,
	TrainRail,
	Halloween,
	Noel,
}

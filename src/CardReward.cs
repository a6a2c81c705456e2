/// <summary>
/// Serializable card range: a group and an index, each as minimum and maximum.
/// </summary>
[System.Serializable]
public class CardReward
{
	public GroupCard cardMin;
	public GroupCard cardMax;
	public int indexMin;
	public int indexMax;
}

/// <summary>
/// Contract for a data model that can restore its data.
/// </summary>
public interface IDataModel
{
	void RestoreData();
}

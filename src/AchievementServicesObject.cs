/// <summary>
/// Pairs an AchievementCategory with a string ID and is marked serializable, so Unity can store and
/// edit it.
/// </summary>
[System.Serializable]
public class AchievementServicesObject
{
    public AchievementCategory category;
    public string ID;
}

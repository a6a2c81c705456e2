/*
 * Data holder pairing a name, empty by default, with an unlock flag; either constructor sets them.
 */
using UnityEngine;

public class RoadAchievementDTO
{
    public bool UnLock;
    public string Name = string.Empty;

    public RoadAchievementDTO()
    { }

    public RoadAchievementDTO(string _name, bool _unlock)
    {
        Name = _name;
        UnLock = _unlock;
    }
}

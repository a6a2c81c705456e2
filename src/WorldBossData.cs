/*
 * Plain data holders for world boss state: the boss schedule fields, one user's damage record, a
 * list wrapper for those records, a boss entry with total and current health, and a list of saved
 * Boss values. All but WorldBossData are marked System.Serializable.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class WorldBossDataContruct
{
    public int currentBoss;
    public string openTimeBoss;
    public string closeTimeBoss;
    public int newBoss;
}

[System.Serializable]
public class UserDamagedData
{
    public string id;
    public string name;
    public string avatarUrl;
    public Texture avatar;
    public long totalDamageDealed;
    public float totalPercentDamagedDealed;
    public bool isRewardBoss;

    /// <summary>
    /// Prints only the id and total damage, e.g. [id=a1],[totalDamageDealed=1200].
    /// </summary>
    public override string ToString()
    {
        return string.Format("[id={0}],[totalDamageDealed={1}]", id, totalDamageDealed);
    }
}

[System.Serializable]
public class ListUsersJoinedBoss
{
    public List<UserDamagedData> usersJoined = new List<UserDamagedData>();
}

public class WorldBossData
{
    public Boss id;
    public string name;
    public int totalHeal;
    public int currentHeal;
    public int damage;
}

[System.Serializable]
public class WorldBossSaveReward
{
    public List<Boss> lstBossSave = new List<Boss>();
}

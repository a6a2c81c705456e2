/*
 * Serializable entry pairing a name with its achievement categories.
 */
using UnityEngine;

[System.Serializable]
public class UpgradeAchievement
{
    public string name;
    public AchievementCategory[] category;
}

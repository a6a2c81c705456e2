/*
 * Wraps the achievement list in one serializable object so the list can be serialized as a whole.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class AchievementJson  {
	public List<AchievementObject> lstAchievementObject = new List<AchievementObject> ();
}

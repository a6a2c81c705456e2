/*
 * Unlock condition whose threshold is looked up by id and whose progress is the stored count for
 * its type. IsDone compares the two, and ToString shows progress such as "3 / 10", or nothing once
 * done or when the threshold is zero or less.
 */
using UnityEngine;

public class SpecialCondition : MonoBehaviour
{
	public SpecialConditionID id;
	public ConditionType type;

	public int ConditionValue
	{
		get { return SpecialConditionData.s_Instance.GetValueToReach (id); }
	} 

	public string Description
	{
		get
		{
			switch (type) 
			{
			case ConditionType.Kill:
				return string.Format("Kill {0} to unlock", this.ConditionValue);

			case ConditionType.Ads:
				return string.Format("Watch {0} to unlock", this.ConditionValue);

			case ConditionType.Bundle:
				return string.Format("Purchase bundle pack\n to unlock");
			}

			return string.Empty;
		}
	}


	public bool IsDone()
	{
		return SpecialConditionData.s_Instance.CheckData (type) >= ConditionValue;
	}

	public float getProgress()
	{
		// Progress is a ratio, so 3 kills out of 10 gives 0.3.
		return (float)(SpecialConditionData.s_Instance.CheckData (type)) / (float)(ConditionValue);
	}

	public override string ToString()
	{
		if (ConditionValue <= 0)
			return string.Empty;

		if (IsDone())
			return string.Empty;

		return string.Format ("{0} / {1}", SpecialConditionData.s_Instance.CheckData (type), ConditionValue);
	}

}

/*
 * Keeps condition counters per type in PlayerPrefs under the type's name, and holds threshold
 * values per condition id, through one persistent instance. Both arrays are indexed by enum value,
 * so their order must match ConditionType and SpecialConditionID.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class ConditionDataContain
{
	public string name;
	public ConditionType type;
	public int data;
}

[System.Serializable]
public class ConditionValue
{
	public SpecialConditionID id;
	public int valueToReach;
}


public class SpecialConditionData : MonoBehaviour {

	public static SpecialConditionData s_Instance;

	public ConditionDataContain[] conditionDatas;
	public ConditionValue[] valueOfCondition;

	void Awake()
	{
		// The first instance survives scene loads; any later copy destroys its whole GameObject.
		if (s_Instance == null) 
		{
			s_Instance = this;

			DontDestroyOnLoad (this);
		} 
		else if (this != s_Instance) 
		{
			Destroy (this.gameObject);
		}
	}

	// Use this for initialization
	void Start () 
	{
		for (int i = 0; i < conditionDatas.Length; ++i)
		{
			conditionDatas [i].data = PlayerPrefs.GetInt (conditionDatas [i].type.ToString());
		}

		// This runs after the loop, so the Bundle entry in conditionDatas keeps its loaded value
		// while CheckData(Bundle) reads -1 until the next SubmitData overwrites it.
		PlayerPrefs.SetInt (ConditionType.Bundle.ToString(), -1);
	}

	public void SubmitData(ConditionType type, int scoreValue)
	{
		conditionDatas [(int)type].data += scoreValue;
		PlayerPrefs.SetInt (type.ToString(), conditionDatas [(int)type].data);
	}

	public int CheckData(ConditionType type)
	{
		return PlayerPrefs.GetInt (type.ToString());
	}

	public int GetValueToReach(SpecialConditionID id)
	{
		return valueOfCondition [(int)id].valueToReach;
	}
}

public enum ConditionType
{
	Kill,
	Ads,
	Bundle,
	Level,
}

public enum SpecialConditionID
{
	Condition0,
	Condition1,
	Condition2,
	Condition3,
	Condition4,
	Condition5,
	Condition6,
	Condition7,
	Condition8,
	Condition9,
}

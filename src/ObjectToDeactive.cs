/*
 * Hides a set of objects and later restores only those it hid: Deactive records which were active
 * in the hierarchy, and Active re-enables each recorded index. isActivation needs at least as many
 * entries as objects.
 */
using UnityEngine;

[System.Serializable]
public class ObjectToDeactive
{
	public GameObject[] objects;
	public bool[] isActivation;

	public void Deactive()
	{
		if (objects.Length > 0) 
		{
			for (int i = 0; i < objects.Length; ++i) 
			{
				if (objects [i].activeInHierarchy) 
				{
					objects [i].SetActive (false);
					isActivation[i] = true;
				} 
			}
		}
	}

	public void Active()
	{
		if (objects.Length > 0) 
		{
			for (int i = 0; i < isActivation.Length; ++i) 
			{
				if (isActivation [i]) 
				{
					objects [i].SetActive (true);
				} 
			}
		}
	}
}

using UnityEngine;
using System;

[Serializable]
public class PrefabParticles
{
	[SerializeField]
	public string 		 	Name;
				
	public int 				Total;
	
	[SerializeField]
	public GameObject 		Prefab;
	
	[SerializeField]
	public PoolObject 		id;
}

[Serializable]
public class TypePool
{
	[SerializeField]
	public string 		 	Name;
	
	[SerializeField]
	public PrefabParticles[]	ListObject;
}

/// <summary>
/// Pool object list. contain total list of pool for each object
/// </summary>
public class PoolObjectList {
	public GameObject[]  list;
	public int			 amount;
	public PoolObjectList(GameObject[] newlist, int realamount)
	{
		list 	= newlist;
		amount 	= realamount;
	}
}

/// <summary>
/// Pool manager class
/// </summary>
public class PoolManager : MonoBehaviour {
	const int MAX_POOL_PER_OBJ = 50;

	public static PoolManager Instance;
	
	public TypePool[]			typesOfPool;
	
	PoolObjectList[] 			m_PoolObject;
	
	bool m_Initialized;
	
	void Awake()
	{
		Instance = this;
		Init();
	}
	
	
	public void ResetAll()
	{
		if (m_PoolObject != null)
		for(int i=0; i < m_PoolObject.Length; i++)
		{
			if (m_PoolObject[i] != null && m_PoolObject[i].list != null)
				foreach( GameObject go in m_PoolObject[i].list)
				{
					if (go != null)
					{
						go.SetActive(false);
					}
				}
		}
	}
	
	// Use this for initialization
	public void Init()
	{
		// Awake calls this too, so a second call keeps the pools already made.
		if (m_Initialized) return;
		// we used 399 vfx now
		m_PoolObject = new PoolObjectList[400];
		
		foreach(TypePool typePool in typesOfPool)
		{
			if (typePool != null  && typePool.ListObject != null)
			foreach(PrefabParticles prefabParticles in typePool.ListObject)
			{
				int total = prefabParticles.Total;					
				// Ids of zero or below are skipped, and the first entry with a given id wins over
				// later duplicates.
				if (prefabParticles.id > 0)
				if (m_PoolObject[(int)prefabParticles.id] == null)
				{
					GameObject[] realList = new GameObject[Math.Max(MAX_POOL_PER_OBJ, total)];
					// job spawn	
					for(int i=0; i < total; i++)
					{
						GameObject go = Instantiate(prefabParticles.Prefab) as GameObject;
						// Parenting under the manager keeps pooled objects together and lets them
						// go when it is destroyed.
						go.transform.parent = this.transform;
						go.SetActive(false);
						realList[i] = go;
					}					
					m_PoolObject[(int)prefabParticles.id] = new PoolObjectList(realList, total);
				}				
			}
		}
		m_Initialized = true;
	}
	
	/// <summary>
	/// Gets the free object in PoolObject.
	/// </summary>
	/// <returns>
	/// The free object.Return free object from total PoolObject. If no free PoolObject, return null
	/// </returns>
		public GameObject GetFreeObject(PoolObject id, Vector3 pos, bool isActive=true, bool autoSpawn=true) {		
		GameObject obj = GetFreeObjectById(id, autoSpawn);
		// Null means no pool for this id, or every object busy with autoSpawn off.
		if (obj == null) return null;
		obj.transform.position = pos;
		obj.SetActive(isActive);
		return obj;
	}
	
	public PoolObjectList GetListObjectById(PoolObject id)
	{
		return m_PoolObject[(int)id];
	}
	
	/// <summary>
	/// Gets the free object by id.
	/// </summary>
	/// <returns>
	/// The free object by identifier.
	/// </returns>
	/// <param name='id'>
	/// Identifier.
	/// </param>
	public GameObject GetFreeObjectById(PoolObject id, bool autoSpawn=true)	{
		int index = (int)id;
		// Returns null for ids that were never pooled, so callers get null rather than an
		// exception.
		if (m_PoolObject[index] == null) {
			return null;
		}
		GameObject[] objList = m_PoolObject[index].list;
		
		if (objList == null) {
			return null;
		}		
		for(int i=0; i<m_PoolObject[index].amount; i++ )
		{			
			// Only the first amount slots are filled; slots beyond it are null until autoSpawn
			// fills them.
			if (!objList[i].activeInHierarchy)
			{
				return objList[i];
			}
		}
		if (!autoSpawn) return null;
		// Grows by cloning the first entry, so a pool whose Total was zero has no object to clone
		// here.
		GameObject go = Instantiate(objList [0]) as GameObject;
		go.transform.parent = this.transform;
		go.SetActive(false);
		// The list starts with MAX_POOL_PER_OBJ slots and doubles when every slot is filled.
		if (m_PoolObject[index].amount == objList.Length)
			Array.Resize(ref m_PoolObject[index].list, objList.Length * 2);
		m_PoolObject[index].list[m_PoolObject[index].amount] = go;
		m_PoolObject[index].amount++;
		return go;
	}	
}

/*
 * Generic lazy singleton base: Instance returns the cached object, else one found among loaded
 * objects, else one made from a Resources prefab named by PrefabAttribute or the type name, else a
 * bare object with the component added. Awake keeps the first instance and destroys the object of
 * any later copy.
 */
using System;
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	static T s_Instance;

	public static T Instance
	{
		get
		{
			// A destroyed instance compares equal to null, so it is looked up again.
			if (s_Instance == null)
			{
				s_Instance = FindObjectOfType<T>();
			}
			if (s_Instance == null)
			{
				PrefabAttribute prefab = (PrefabAttribute)Attribute.GetCustomAttribute(typeof(T), typeof(PrefabAttribute));
				string name = prefab != null ? prefab.Name : typeof(T).Name;
				GameObject prefabObject = Resources.Load(name) as GameObject;
				GameObject go = prefabObject != null ? Instantiate(prefabObject) as GameObject : new GameObject(name);
				go.name = name;
				s_Instance = go.GetComponent<T>();
				if (s_Instance == null)
				{
					s_Instance = go.AddComponent<T>();
				}
				// Only types marked persistent survive scene loads; others are made again on the
				// next access.
				if (prefab != null && prefab.Persistent)
				{
					DontDestroyOnLoad(go);
				}
			}
			return s_Instance;
		}
	}

	protected virtual void Awake()
	{
		if (s_Instance == null)
		{
			s_Instance = this as T;
		}
		else if (s_Instance != this)
		{
			Destroy(gameObject);
		}
	}
}

/*
 * Keeps the first instance in s_Instance across scene loads and destroys the object of any later
 * one.
 */
using UnityEngine;

public class SingletonSingle<T> : MonoBehaviour where T : MonoBehaviour
{
	public static T s_Instance;

	protected virtual void Awake()
	{
		if (s_Instance == null)
		{
			s_Instance = this as T;
			DontDestroyOnLoad(gameObject);
		}
		else if (s_Instance != this)
		{
			Destroy(gameObject);
		}
	}
}

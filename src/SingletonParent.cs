/*
 * Keeps the first instance in instance across scene loads and destroys the object of any later
 * one.
 */
using UnityEngine;

public class SingletonParent<T> : MonoBehaviour where T : MonoBehaviour
{
	public static T instance;

	public virtual void Awake()
	{
		if (instance == null)
		{
			instance = this as T;
			DontDestroyOnLoad(gameObject);
		}
		else if (instance != this)
		{
			Destroy(gameObject);
		}
	}
}

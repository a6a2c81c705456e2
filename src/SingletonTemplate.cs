/*
 * Keeps one shared instance per type T that persists across scene loads. Awake registers the first
 * instance and destroys the game objects of later ones, while Instance searches the scene if
 * nothing is registered yet.
 */
using UnityEngine;

public class SingletonTemplate<T> : MonoBehaviour where T : Object
{
    private static T m_Instance;

    public static T Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = FindObjectOfType<T>();
                DontDestroyOnLoad(m_Instance);
            }

            return m_Instance;
        }
    }

    protected virtual void Awake()
    {
        InitSingleton();
    }

    protected void InitSingleton()
    {
        if (m_Instance == null)
        {
            m_Instance = this as T;
            DontDestroyOnLoad(this);
        }
        else if (this != m_Instance)
        {
            Destroy(gameObject);
        }
    }
}

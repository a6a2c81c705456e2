/*
 * Keeps a single GameManager across scene loads: the first Awake claims s_Instance and persists,
 * and later copies destroy themselves.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public static GameManager s_Instance;
    void Awake()
    {
        if (s_Instance == null)
        {
            s_Instance = this;
            DontDestroyOnLoad(this);
        }
        else if (this != s_Instance)
        {
            Destroy(gameObject);
        }
    }
}

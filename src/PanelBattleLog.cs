using UnityEngine;

/// <summary>
/// Empty panel; it has no behaviour.
/// </summary>
public class PanelBattleLog : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}

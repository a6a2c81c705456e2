/*
 * On enable, uses the background's gate sprite when one is set and gives the object 2.5 seconds of
 * life through `TimeToLive`. Each frame it scrolls down at the global battle speed times its
 * ratio.
 */
using UnityEngine;

public class Gate_Controller : MonoBehaviour {
    public SpriteRenderer Gate_Spr;

    private void OnEnable()
    {
        if (QuadBackground.s_Instance != null && QuadBackground.s_Instance.gate != null)
        {
            Gate_Spr.sprite = QuadBackground.s_Instance.gate;
        }
        GetComponent<TimeToLive>().timeToLive = 2.5f;
    }

    private void Update()
    {
        transform.Translate(Vector3.down * BattleManager.s_GlobalSpeed * BattleManager.s_GlobalSpeedRatio * Time.deltaTime);
    }
}

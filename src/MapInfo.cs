/*
 * Map page card that shows its lock overlay and required-level text when the player's level,
 * derived from experience, is below unlockByLevel.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapInfo : MonoBehaviour {

    public int id;
    public int unlockByLevel;
    public GameObject showlock;
    public Text textRequire;
    void Start ()
    {
        int _exp = (int)BattleManager.Instance.playerInfo.experience;
        int _lvl = BattleManager.Instance.getPlayerLvlbyExp(_exp);
        if (showlock != null)
        {
            // Example: with unlockByLevel 5, level 4 shows the lock and level 5 hides it.
            showlock.SetActive(_lvl < unlockByLevel);
            textRequire.text = "Require : level " + unlockByLevel;
        }
    }

}

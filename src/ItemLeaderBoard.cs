/*
 * One leaderboard row, holding UI references for the user, score, medal, car and level pips;
 * SetSpriteMedal shows a medal and SetLevel lights the pips.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemLeaderBoard : MonoBehaviour
{
    public int type;
    public RawImage imgIconUser;
    public Text txtScore;
    public Text txtName;
    public RawImage Bg;
    public Image imgIconMedal;
    public Text txtRankIndex;

    public CarOnUI carOnUI;
    public Image userCarL;
    public Image userCarR;
    public Text userLevel;

    public GameObject button;
    public GameObject objLine;
    public Image[] level;
    public Image progressBar;
    public Image doneMark;

    public int id = -1;

    public CanvasGroup canvasGroup;

    public void SetSpriteMedal(Sprite spritemedal)
    {
        imgIconMedal.sprite = spritemedal;
        imgIconMedal.gameObject.SetActive(true);
    }

    /// <summary>
    /// Pips below lvl are white and the rest black; with 5 pips and lvl 2, indices 0 and 1 are
    /// white and 2 to 4 black, and lvl 0 leaves all of them black.
    /// </summary>
    public void SetLevel(int lvl)
    {
        for (int i = 0; i < level.Length; i++)
        {
            level[i].color = i >= lvl ? Color.black : Color.white;
        }
    }
}

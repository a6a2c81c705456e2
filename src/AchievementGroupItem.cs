/*
 * Fills one achievement row from an AchievementObject and handles its claim button. SetItemValue
 * sets the stars, description, icon, progress bar, gem amount and button state, then calls
 * CheckIsDone, which overrides the tick, gem icon and button for finished achievements, so it has
 * to run last. ButtonRewardAchievement claims the reward through AchievementControl and then has
 * the owning panel redraw every row with the updated data.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchievementGroupItem : MonoBehaviour
{
    public PanelAchievement panelAchievement;
    public GameObject[] lstStar;
    public Text txtDes;
    public Text txtGem;
    public Text txtValueCheck;
    public Image slider;
    public Image iconSprite;

    public GameObject objTick;
    public GameObject objGem;

    public Button btnReward;

    public AchievementObject myAchievement;

    public void SetItemValue(AchievementObject _myAchievement, Sprite _iconsprite)
    {
        myAchievement = _myAchievement;
        for (int i = 0; i < lstStar.Length; i++)
        {
            // Star i (counting from zero) is shown when i + 1 <= NumRewardedStarMax; with three
            // stars and a max of 2, the first two show and the third is hidden.
            if (i + 1 <= myAchievement.NumRewardedStarMax)
                lstStar[i].SetActive(true);
            else
                lstStar[i].SetActive(false);
        }
        //btnReward
        if (myAchievement.isReward)
            btnReward.interactable = true;
        else
            btnReward.interactable = false;
        txtDes.text = myAchievement.Desception;
        // The tier index is clamped to 0..2, so an achievement with three or more stars keeps
        // reading the last threshold and gem amount; lstRewardCheckValued and lstGemToGive need at
        // least three entries. Example: valueCheck 30 against a threshold of 100 gives a fill of
        // 0.3 and the text "30/100".
        int level = Mathf.Clamp(myAchievement.NumRewardedStarMax, 0, 2);
        slider.fillAmount = (float)myAchievement.valueCheck / (float)myAchievement.lstRewardCheckValued[level];
        iconSprite.sprite = _iconsprite;
        //reward
        txtGem.text = myAchievement.lstGemToGive[level].ToString();
        txtValueCheck.text = myAchievement.valueCheck + "/" + (myAchievement.lstRewardCheckValued[level]).ToString();
        // Runs after the isReward check, so a finished achievement ends up with its button
        // disabled even when isReward is true.
        CheckIsDone(_myAchievement);
    }

    void CheckIsDone(AchievementObject achiment)
    {
        if (achiment.isDone)
        {
            objTick.SetActive(true);
            objGem.SetActive(false);
            btnReward.interactable = false;
        }
        else { objTick.SetActive(false); objGem.SetActive(true); }
    }

    public void ButtonRewardAchievement()
    {
        SoundManager.Instance.PlayOnShoot(SoundType.Mulfactor1);
        AchievementControl.instance.RewardAchievement(myAchievement.Category, true);
        // Reloading the panel calls SetItemValue on this row again, so the stars, progress and
        // button reflect the claim just made.
        panelAchievement.ReloadListAchievement();
        MainMenu.Instance.SetNotifiAchievement();
        GoogleAnalyticsControl.instance.LogEventHaveLevel(TypeAnalyticsEvent.AchievementReward, myAchievement.Category.ToString());
    }
}

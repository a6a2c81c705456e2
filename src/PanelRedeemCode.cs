/*
 * Redeems typed gift codes against a list read from server title data, and keeps used codes in
 * protected local prefs. Awake loads both lists and OnEnable zeroes the reward of every listed
 * code already used. Save matches the input case-insensitively and grants a reward only while that
 * reward is still positive.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;

public class PanelRedeemCode : UIPanelCommon
{
    private static string KEY_REDEEM_CODE = "RedeemCode";
    private static string KEY_USED_CODE = "UsedCode";

    /// <summary>
    /// These are parallel lists, so code[i] pairs with reward[i]. The field stays null when the
    /// title data value is empty, which turns off both the OnEnable marking and redemption.
    /// </summary>
    private RedeemCodeJson redeemCodeJson;
    private RedeemCodeJson usedCodeJson;

    public InputField inputCode;

    private void Awake()
    {
        var data = PlayFabsControl.s_Instance.GetTitleDataValue(KEY_REDEEM_CODE);

        if (data != string.Empty)
        {
            redeemCodeJson = JsonUtility.FromJson<RedeemCodeJson>(data);
        }

        // With nothing stored, the parse can yield null, so an empty holder replaces it before any
        // code is added.
        usedCodeJson = JsonUtility.FromJson<RedeemCodeJson>(ObscuredPrefs.GetString(KEY_USED_CODE));

        if (usedCodeJson == null)
        {
            usedCodeJson = new RedeemCodeJson();
        }
    }

    private void OnEnable()
    {
        inputCode.text = string.Empty;

        if (redeemCodeJson == null || usedCodeJson == null) return;

        for (int i = 0; i < redeemCodeJson.code.Count; ++i)
        {
            for (int j = 0; j < usedCodeJson.code.Count; ++j)
            {
                if (string.Compare(redeemCodeJson.code[i], usedCodeJson.code[j], true) == 0)
                {
                    // A zero reward is how Save recognises a used code. The check runs on every
                    // enable, so a code that was redeemed, after which the panel closed, is caught
                    // when the panel reopens.
                    redeemCodeJson.reward[i] = 0;
                }
            }
        }
    }

    public void Save()
    {
        SoundManager.Instance.PlayOnShoot(SoundType.Click);

        // Redemption needs a logged-in custom ID; without one, the click does nothing.
        if (PlayFabsControl.s_Instance == null || PlayFabsControl.s_Instance.CustomIDLogin == string.Empty)
        {
            return;
        }

        var text = inputCode.text;
        if (text != string.Empty && redeemCodeJson != null)
        {
            for (int i = 0; i < redeemCodeJson.code.Count; ++i)
            {
                if (string.Compare(redeemCodeJson.code[i], inputCode.text, true) == 0)
                {
					if (redeemCodeJson.reward[i] > 0)
					{
	                    usedCodeJson.code.Add(redeemCodeJson.code[i]);
	                    usedCodeJson.reward.Add(redeemCodeJson.reward[i]);

	                    ObscuredPrefs.SetString(KEY_USED_CODE, JsonUtility.ToJson(usedCodeJson));
	                    PlayFabsControl.s_Instance.GetRedeemCodeReward("You got a gift", redeemCodeJson.reward[i]);

	                    gameObject.SetActive(false);

                        GoogleAnalyticsControl.instance.LogEventHaveLevel(TypeAnalyticsEvent.RedeemCode, redeemCodeJson.code[i]);

                        return;
					}
                    else
                    {
                        NotifyInfo.Instance.SetInfo("Error!", "already used code", ".", true, true);
                        gameObject.SetActive(false);

                        return;
                    }
                }
            }
        }

        // Reached when the input is empty, no list was loaded or no code matched.
        NotifyInfo.Instance.SetInfo("Error!", "invalid code", ".", true, true);
        gameObject.SetActive(false);
    }
    private void OnDisable()
    {

    }
}

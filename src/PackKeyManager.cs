/*
 * Runs the key shop panel, which trades gems for keys, shown to the player as "tanks of gas". The
 * show and hide flow matches the coin panel: Hide clears the animator flag, and EventEndAnim
 * deactivates the object. Buy charges from one table and grants from a parallel one. When gems
 * fall short it posts ActiveNotEnoughGem instead. SetTimeKey shows a countdown string that
 * UITopPlayerInfo forwards.
 */
using ObserverFramework;
using UnityEngine;
using UnityEngine.UI;

public class PackKeyManager : MonoBehaviour {
	public Text txtCountDown;
	public Animator myAnim;
	/// <summary>
	/// These are the prices, matched by index with m_GetPaid. For example, pack 3 costs 50 gems and
	/// grants 90 keys.
	/// </summary>
	int[] m_Prices = {5, 10, 20, 50, 100, 200};
	int[] m_GetPaid = {5, 12, 30, 90, 200,500 };
	public void ShowPanel()
	{
		if (SoundManager.Instance)
			SoundManager.Instance.PlayOnShoot (SoundType.MenuTrasitionIn);
		gameObject.SetActive (true);
		myAnim.SetBool ("state", true);
	}
	public void Hide()
	{
		if (SoundManager.Instance)
			SoundManager.Instance.PlayOnShoot (SoundType.MenuTrasitionOut);
		myAnim.SetBool ("state", false);
	}
	public void EventEndAnim()
	{
		gameObject.SetActive (false);
	}
	public bool getAtion()
	{
		return gameObject.activeSelf;
	}
	void ShowInfoSuccess(int addkey)
	{
		BattleManager.Instance.playerInfo.AddKey (addkey);
		// Saves the key total under "Key" right after it changes.
		Profile.Instance.SaveObscured ("Key", (int)BattleManager.Instance.playerInfo.key);
		NotifyInfo.Instance.SetInfo("You got", addkey.ToString(), "tanks of gas", true, true);
	}
	void Buy(int pack)
	{
		// The gem balance must cover the price. An index outside 0–5 throws.
		if ((int)BattleManager.Instance.playerInfo.gem >= m_Prices [pack]) {
			SoundManager.Instance.PlayOnShoot (SoundType.BuySuccess);
			ShowInfoSuccess (m_GetPaid [pack]);
			BattleManager.Instance.playerInfo.SubGem (m_Prices [pack]);
			// Check Achievement
			AchievementControl.instance.ReportValueAchievement (AchievementCategory.BuyKeyFirstTime, 1, true, true, true);
			GoogleAnalyticsControl.instance.LogEventHaveLevel (TypeAnalyticsEvent.KeyBuySuccess, m_GetPaid [pack].ToString());
			BackupManager.instance.SubmitData<CurrencyDataModel>();
		} else {
			this.PostEvent (EventID.ActiveNotEnoughGem, true);
		}
	}
	public void BuyPack1()
	{
		Buy (0);
	}
	public void BuyPack2()
	{
		Buy (1);
	}
	public void BuyPack3()
	{
		Buy (2);
	}
	public void BuyPack4()
	{
		Buy (3);
	}
	public void BuyPack5()
	{
		Buy (4);
	}
	public void BuyPack6()
	{
		Buy (5);
	}
	public void BtnBack()
	{
		Hide ();
	}
	public void BtnEarnKey()
	{
	}
	/// <summary>
	/// Called from UITopPlayerInfo.SetTimeKey so this countdown mirrors the top bar. isAcion only
	/// toggles visibility, and the text is written either way.
	/// </summary>
	public void SetTimeKey(string value, bool isAcion)
	{
		txtCountDown.gameObject.SetActive (isAcion);
		txtCountDown.text = value;
	}
}

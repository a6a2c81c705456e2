/*
 * Runs the coin shop panel, which trades gems for coins. ShowPanel activates the object and sets
 * the animator's "state" flag. Hide only clears that flag, and EventEndAnim deactivates the object
 * afterwards. Each BuyPackN button passes a fixed index into Buy. Buy either charges gems and
 * grants coins, or posts ActiveNotEnoughGem, which UITopPlayerInfo turns into its not-enough-gem
 * panel.
 */
using ObserverFramework;
using UnityEngine;

public class PackCoinManager : MonoBehaviour {
	public Animator myAnim;
	/// <summary>
	/// These are the gem prices, matched by index with m_GetPaid. For example, pack 2 costs 100
	/// gems and grants 15000 coins.
	/// </summary>
	int[] m_Prices = { 10, 25, 100, 250, 750, 3000 };
	int[] m_GetPaid = { 1000, 3000, 15000, 50000, 200000, 1000000 };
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
	void ShowInfoSuccess(int addcoin)
	{
		BattleManager.Instance.playerInfo.AddCoin (addcoin, true, true);
		// Saves the coin total under "Coin" straight after adding, so the stored value matches
		// what is shown.
		Profile.Instance.SaveObscured ("Coin", (int)BattleManager.Instance.playerInfo.coin);
		NotifyInfo.Instance.SetInfo ("You got", addcoin.ToString (), "coins", true,true);
	}
	void Buy(int pack)
	{
		// The purchase goes ahead only when the gem balance covers the price. An index outside 0–5
		// throws.
		if ((int)BattleManager.Instance.playerInfo.gem >= m_Prices [pack]) {
			if (SoundManager.Instance)
				SoundManager.Instance.PlayOnShoot (SoundType.BuySuccess);
			ShowInfoSuccess (m_GetPaid [pack]);
			BattleManager.Instance.playerInfo.SubGem (m_Prices [pack]);

			// Check Achievement
			AchievementControl.instance.ReportValueAchievement (AchievementCategory.BuyGoldFirstTime, 1, true, true, true);
			GoogleAnalyticsControl.instance.LogEventHaveLevel (TypeAnalyticsEvent.GoldBuySuccess, m_GetPaid [pack].ToString());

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
}

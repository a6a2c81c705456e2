/*
 * Runs the persistent top bar that shows keys, gems and coins. It also acts as the hub for the
 * three shop panels and the not-enough popups. Observer events drive it: UpdateUIPlayerInfo
 * refreshes the counts, and the ActiveNotEnough events toggle the popups. A shop button opens one
 * panel and closes the other two at once.
 */
using ObserverFramework;
using UnityEngine;
using UnityEngine.UI;

public class UITopPlayerInfo : MonoBehaviour {
	public static UITopPlayerInfo s_Instance;
	public Text txtInfoKey, txtTimeKey, txtInfoGem, txtInfoCoin;
	public GameObject panelNotEnoughGem, panelNotEnoughCoin, panelNotEnoughGasoline;
	public GameObject animationGasoline;
	public PackGemManager panelGem;
	public PackCoinManager panelCoin;
	public PackKeyManager panelKey;
	public string linkFanPage = "https://fanpage.example/";
	/// <summary>
	/// This is a singleton. Only a root object is kept across scenes, because DontDestroyOnLoad
	/// applies to root objects. A later duplicate destroys itself.
	/// </summary>
	void Awake()
	{
		if (s_Instance == null) {
			s_Instance = this;
			if (transform.parent == null) {
				DontDestroyOnLoad(gameObject);
			}
		} 
		else if (s_Instance != this) {
			Destroy (gameObject);
		}
	}
	// Use this for initialization
	void Start () {
		// All three popups start hidden before the listeners go in.
		ActiveNotEngough (false);
		ActiveNotEngoughCoin (false);
		ActiveNotEngoughGasoline (false);
		UpdateInfo ();
		Debug.Log ("UITopPlayerInfo init");

		this.RegisterListener (EventID.UpdateUIPlayerInfo, (sender, param) => UpdateInfo());
		// These listeners cast the event parameter to bool. Posting without a bool makes the cast
		// throw.
		this.RegisterListener (EventID.ActiveNotEnoughGem, (sender, param) => ActiveNotEngough((bool)param));
		this.RegisterListener (EventID.ActiveNotEnoughCoin, (sender, param) => ActiveNotEngoughCoin((bool)param));
		this.RegisterListener (EventID.ActiveNotEnoughGasoline, (sender, param) => ActiveNotEngoughGasoline((bool)param));
		this.RegisterListener (EventID.ShowPlayerInfo, (sender, param) => gameObject.SetActive(true));
	}
	#region Button
	public void BtnBuyGem()
	{
		ActivePanel (0);
		// Running after ActivePanel, this also hides the gasoline popup, which ActivePanel leaves
		// alone.
		HideAllPopup ();
	}
	public void BtnBuyCoin()
	{
		ActivePanel (1);
		HideAllPopup ();
	}
	public void BtnBuyKey()
	{
		ActivePanel (2);
		HideAllPopup ();
	}
	#endregion
	public void UpdateInfo()
	{
		txtInfoKey.text = BattleManager.Instance.playerInfo.key.ToString ();
		txtInfoGem.text = BattleManager.Instance.playerInfo.gem.ToString ();
		txtInfoCoin.text = BattleManager.Instance.playerInfo.coin.ToString();
	}
	/// <summary>
	/// The other panels close at once through EventEndAnim, skipping their hide animation. The
	/// requested panel shows only if it is inactive, so repeated taps do not replay its entry. For
	/// example, index 1 closes gem and key, then opens coin.
	/// </summary>
	void ActivePanel(int index)
	{
		ActiveNotEngoughCoin (false);
		ActiveNotEngough (false);
		if (index == 0) {
			panelCoin.EventEndAnim ();
			panelKey.EventEndAnim ();
			if (!panelGem.getAtion ()) {
				panelGem.ShowPanel ();
			} 
		} else if (index == 1) {
			panelGem.EventEndAnim ();
			panelKey.EventEndAnim ();
			if (!panelCoin.getAtion ()) {
				panelCoin.ShowPanel ();
			} 
		} else if (index == 2) {
			panelGem.EventEndAnim ();
			panelCoin.EventEndAnim ();
			if (!panelKey.getAtion ()) {
				panelKey.ShowPanel ();
			} 
		}

	}
	/// <summary>
	/// Only showing plays the click sound. Hiding is silent.
	/// </summary>
	public void ActiveNotEngough(bool isActive)
	{
		if (isActive) {
			SoundManager.Instance.PlayOnShoot (SoundType.Click);
		}
		panelNotEnoughGem.SetActive (isActive);
	}
	public void ActiveNotEngoughCoin(bool isActive)
	{
		if (isActive) {
			SoundManager.Instance.PlayOnShoot (SoundType.Click);
		}
		panelNotEnoughCoin.SetActive (isActive);
	}
	public void ActiveNotEngoughGasoline(bool isActive)
	{
		if (isActive) {
			SoundManager.Instance.PlayOnShoot (SoundType.Click);
		}
		panelNotEnoughGasoline.SetActive (isActive);

	}
	/// <summary>
	/// Hides all three popups, including gasoline.
	/// </summary>
	void HideAllPopup()
	{
		panelNotEnoughGem.SetActive (false);
		panelNotEnoughCoin.SetActive (false);
		panelNotEnoughGasoline.SetActive (false);
	}


	#region BUTTON ON POPUP
	public void ButtonRewardCoin()
	{
		// Uses the AdMob reward video when one is loaded, otherwise falls back to Unity Ads with
		// the same reward type.
		if (Plugin.AdmobController.instance.CheckLoadRewardVideo ()) {
			Plugin.AdmobController.instance.ShowRewardVideo (TypeVideoAds.AdsRewardCoin, null);
		} else {
			UnityAdsControl.instance.ShowUnityAds (TypeVideoAds.AdsRewardCoin, null);
		}
	}
	public void ButtonRewardKey()
	{
		if (Plugin.AdmobController.instance.CheckLoadRewardVideo ()) {
			Plugin.AdmobController.instance.ShowRewardVideo (TypeVideoAds.AdsRewardKey, null);
		} else {
			UnityAdsControl.instance.ShowUnityAds (TypeVideoAds.AdsRewardKey, null);
		}
	}
	#endregion

	public void SetTimeKey(string value, bool isAcion)
	{
		txtTimeKey.gameObject.SetActive (isAcion);
		txtTimeKey.text = value;
		// Forwards the same value and visibility to the key panel so both countdowns stay in step.
		panelKey.SetTimeKey (value, isAcion);
	}

	public void OpenFanPage(){
		// Analytics
		GoogleAnalyticsControl.instance.LogEventHaveLevel (TypeAnalyticsEvent.OtherLog, "Fan page");

		// Opens linkFanPage, which is set in the inspector or by the field default.
		Application.OpenURL (linkFanPage);
	}
}

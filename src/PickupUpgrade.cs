/*
 * Shows the upgrade shop for pickup items. Selecting an item fills in its title, description,
 * level pips and next-level price, and buying raises its level up to 10. Levels and coins live in
 * BattleManager's playerInfo, while next-level prices come from a map rebuilt from BattleManager
 * after every purchase. A purchase spends coins, saves the new level under the item's key and
 * submits currency and upgrade backups.
 */
using UnityEngine;
using UnityEngine.UI;
using ObserverFramework;
using System.Collections.Generic;


public class PickupUpgrade : MonoBehaviour
{
	public UIPanel panelUI;
	public Text TextTitleItem;
	public Text TextDescription;
	public Sprite SprLevelEnable, SprLevelDisable;
	public Button BtUpgrade;

	public Image[] ListImageLevelItem;
    public Image selectLight;
    public Color32[] lightColor;
    public Transform[] buttonTransform;

    [HideInInspector]
	public ItemEnum ItemCurrent;
	Dictionary<ItemEnum, UpgradeItemInfo> m_Item_Info_Next;

	string TextDescriptionCurrent;
	string TextTitleCurrent;

	int m_PriceItem_Current;
	int m_LevelItem_Current;

    /// <summary>
    /// Set in Awake, so the most recently awoken shop becomes the shared instance.
    /// </summary>
    public static PickupUpgrade Instance;

    void Awake()
    {
		Instance = this;
    }    

	void Start () 
	{
		m_Item_Info_Next = new Dictionary<ItemEnum, UpgradeItemInfo>();
		Update_List_Item_Next();
		// The map must be built before the first selection, since ProgressItem reads the price
		// from it.
		ChooseItem (0);
        GoogleAnalyticsControl.instance.LogScreen(ScreenLog.ShopItem);
    }

	public void ChooseItem(int item = 0)
	{
		// The button index serves as the ItemEnum value and as the index into KEY_ITEM_NAME,
		// buttonTransform and lightColor, so all of these must follow ItemEnum order.
		ItemCurrent = (ItemEnum)item;
		// Stores the save key that Event_Button_Upgrade uses for the new level.
		BattleManager.Instance.KeyNameItem = Profile.KEY_ITEM_NAME[item];
		selectLight.transform.position = buttonTransform[item].position;
        selectLight.color = lightColor[item];
        TextTitleItem.color = lightColor[item];
		ProgressItem ();
	}

	void ProgressItem(bool clickSound = true)
	{
        if (clickSound)
        {
            PlaySoundClick();
        }

        TextTitleItem.text = BattleManager.Instance.playerInfo.upgradeItemsInfo[ItemCurrent].Title;
		TextDescription.text = BattleManager.Instance.playerInfo.upgradeItemsInfo[ItemCurrent].Description;

		m_LevelItem_Current = BattleManager.Instance.playerInfo.levelItems[ItemCurrent];
		ShowLevelToUI(m_LevelItem_Current);
		m_PriceItem_Current = m_Item_Info_Next[ItemCurrent].Price;
		ShowPriceToUI();
	}

	void ShowLevelToUI(int LevelIn)
	{
		for (int i = 0; i < ListImageLevelItem.Length; i++)
		{
			// Lights the first LevelIn pips: level 3 fills pips 0 to 2 and dims the rest.
			if (i< LevelIn)
			{
				ListImageLevelItem[i].sprite = SprLevelEnable;
			}
			else
			{
				ListImageLevelItem[i].sprite = SprLevelDisable;
			}
		}
	}

	void ShowPriceToUI()
	{
		BtUpgrade.gameObject.SetActive (false);
		// Level 10 is the maximum, so the buy button stays hidden there.
		if(m_LevelItem_Current == 10)
		{
			BtUpgrade.gameObject.SetActive (false);
		}
		else
		{
			BtUpgrade.gameObject.SetActive (true);
		}

		BtUpgrade.GetComponentInChildren<Text> (true).text = m_PriceItem_Current.ToString ();
	}

	public void Event_Button_Upgrade()
	{
		//How many item, which so that that cannot upgrade more
		if(BattleManager.Instance.playerInfo.levelItems[ItemCurrent] >= 10)
		{
			return;
		}

		if(BattleManager.Instance.playerInfo.coin >= m_PriceItem_Current)
		{
			if (SoundManager.Instance)
			{
				SoundManager.Instance.PlayOnShoot(SoundType.BuySuccess);
			}			
			BattleManager.Instance.playerInfo.SubCoin (m_PriceItem_Current);

			this.PostEvent(EventID.UpdateUIPlayerInfo);

			// The level is raised only after the coins are deducted.
			int temp = BattleManager.Instance.playerInfo.levelItems[ItemCurrent] + 1;
			BattleManager.Instance.playerInfo.levelItems[ItemCurrent] = temp;

			Profile.Instance.SaveObscured(BattleManager.Instance.KeyNameItem, temp);

			// Prices depend on the level, so the next-level map is rebuilt before the UI is
			// redrawn; passing false skips the click sound after the purchase sound.
			Update_List_Item_Next();
			ProgressItem(false);
			SingletonParent<BackupManager>.instance.SubmitData<CurrencyDataModel>();
			SingletonParent<BackupManager>.instance.SubmitData<PickupUpgradeDataModel>();
		}
		else
		{
            this.PostEvent(EventID.ActiveNotEnoughCoin, true);
        }
	}

	void Update_List_Item_Next()
	{
		m_Item_Info_Next =  BattleManager.Instance.GetListItemNext();
	}

	#region ButtonEvent
	public void BtnBack()
	{
		SoundManager.Instance.PlayOnShoot(SoundType.Click);
        if (Upgrade.Instance)
            Upgrade.Instance.Open();
        panelUI.Close();
    }
    #endregion

    public void PlaySoundClick()
    {
        SoundManager.Instance.PlayOnShoot(SoundType.Click);
    }
}

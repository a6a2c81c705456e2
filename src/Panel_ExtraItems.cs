/*
 * Shop panel for two permanent extra items. Half a second after Start it picks whichever of two
 * lists is active. It fills two rows from ExtraItemController.s_ExtraItemList and shows each row's
 * buy button or bought line and light color based on isBought. BuyExtraItem spends gems, marks the
 * item bought, saves it locally, notifies, logs and submits backups.
 */
using System.Collections;
using ObserverFramework;
using UnityEngine;
using UnityEngine.UI;

public class Panel_ExtraItems : MonoBehaviour
{
    public UIListManager[] listExtraItems;
    private UIListManager m_ListExtraItem;

    public Image[] computerLight;
    public Color32[] computerLightColor;

    private void Start()
    {
        StartCoroutine(WaitForActive());
    }

    private IEnumerator WaitForActive()
    {
        yield return new WaitForSeconds(0.5f);
        // After the delay, the first list is used if it is active in the hierarchy, otherwise the
        // second.
        if (listExtraItems[0].gameObject.activeInHierarchy) m_ListExtraItem = listExtraItems[0];
        else m_ListExtraItem = listExtraItems[1];

        // Amount is set before Init builds the rows. Each row gets id 0 or 1, which BuyExtraItem
        // later uses as its index.
        m_ListExtraItem.amount = 2;
        m_ListExtraItem.Init();

        for (int i = 0; i < 2; i++)
        {
            m_ListExtraItem.list[i].id = i;
            m_ListExtraItem.list[i].imgIconMedal.sprite = ExtraItemController.s_ExtraItemList[i].icon;
            m_ListExtraItem.list[i].txtName.text = ExtraItemController.s_ExtraItemList[i].description;
            m_ListExtraItem.list[i].txtScore.text = ExtraItemController.s_ExtraItemList[i].priceGem.ToString();
            m_ListExtraItem.list[i].button.SetActive(!ExtraItemController.s_ExtraItemList[i].isBought);
            m_ListExtraItem.list[i].objLine.SetActive(ExtraItemController.s_ExtraItemList[i].isBought);
            // Color 0 marks an item not yet bought and color 1 a bought one.
            computerLight[i].color = (!ExtraItemController.s_ExtraItemList[i].isBought)
                ? computerLightColor[0]
                : computerLightColor[1];
        }

        // The first-time flag is cleared and saved once.
        if (ExtraItemController.s_Instance.extraItemJson.isFirstTime)
        {
            ExtraItemController.s_Instance.extraItemJson.isFirstTime = false;
            ExtraItemController.s_Instance.SaveDataLocal();
        }

        // Rows are shown only after they are filled.
        for (int i = 0; i < m_ListExtraItem.amount; i++)
            m_ListExtraItem.list[i].gameObject.SetActive(true);
    }

    /// <summary>
    /// The row's id indexes both s_ExtraItemList and computerLight. A balance below the price posts
    /// the not-enough-gem event; a balance equal to the price passes.
    /// </summary>
    public void BuyExtraItem(ItemLeaderBoard item)
    {
        int id = item.id;
        int price = ExtraItemController.s_ExtraItemList[id].priceGem;
        if ((int)BattleManager.Instance.playerInfo.gem < price)
        {
            this.PostEvent(EventID.ActiveNotEnoughGem, true);
            return;
        }

        SoundManager.Instance.PlayOnShoot(SoundType.BuySuccess);

        item.button.SetActive(false);

        item.objLine.SetActive(true);
        BattleManager.Instance.playerInfo.SubGem(price);
        ExtraItemController.s_ExtraItemList[id].isBought = true;
        computerLight[id].color = computerLightColor[1];
        // Saved locally before the backup submissions below.
        ExtraItemController.s_Instance.SaveDataLocal();

        NotifyInfo.Instance.SetInfo("Congrats! You got", ExtraItemController.s_ExtraItemList[id].name, "permanent.",
            true, true);

        GoogleAnalyticsControl.instance.LogEvent(TypeAnalyticsEvent.ExtraItemBuySuccess,
            ExtraItemController.s_ExtraItemList[id].name, Application.platform.ToString(),
            BattleManager.Instance.GetPlayerLevel());

        // Backup gold and extra item
        BackupManager.instance.SubmitData<CurrencyDataModel>();
        BackupManager.instance.SubmitData<ExtraItemDataModel>();
    }

    public void ClosePanel()
    {
        // Closes this panel through its EffectPanel, then reopens the upgrade screen.
        GetComponent<EffectPanel>().BtnClose(SoundType.Click);
        Upgrade.Instance.Open();
        SoundManager.Instance.PlayOnShoot(SoundType.MenuTrasitionOut);
    }
}

/*
 * Fills a fixed row of reward slots from one bundle, clearing each slot first. A bundle whose type
 * is zero or Gem shows only the first slot with the bundle's own value; any other bundle shows one
 * slot per gift and hides the rest.
 */
using UnityEngine;
using UnityEngine.UI;

public class GroupItem : MonoBehaviour
{
    public RewardGiftItem[] rewardItem;

    public void SetInfo(BundleCollect rewardGroup)
    {
        for (int i = 0; i < rewardItem.Length; i++)
        {
            rewardItem[i].SetInfo();

            if (rewardGroup.typeBundle == 0 || rewardGroup.typeBundle == TypeBundlePack.Gem)
            {
                if (i >= 1)
                {
                    rewardItem[i].gameObject.SetActive(false);
                }
                else
                {
                    rewardItem[i].gameObject.SetActive(true);
                    rewardItem[i].SetInfoCoin(rewardGroup);
                }
            }
            else
            {
                // For example, with four slots and two gifts, slots 0 and 1 show gifts and slots 2
                // and 3 are hidden.
                if (i > rewardGroup.lstBundleGift.Count - 1)
                {
                    rewardItem[i].gameObject.SetActive(false);
                }
                else
                {
                    rewardItem[i].gameObject.SetActive(true);
                    rewardItem[i].SetInfoGift(rewardGroup, rewardGroup.lstBundleGift[i]);
                }
            }
        }
    }
}

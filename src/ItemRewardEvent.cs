/*
 * Fills one ranking-reward row. It shows the ranking's medal sprite when there is one, or else the
 * rank number as text. It then fills the itemReward slots from the reward items by index and hides
 * slots past the item count. Each slot's children are found by name, so ImageIcon, ImageIconMask,
 * ImageBgMask and txtReward must exist under every slot.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemRewardEvent : MonoBehaviour
{
    public Image imgRaking;
    public Text txtIndexRaking;
    public GameObject[] itemReward;
    public void Init(RewardRaking rewardRaking)
    {
        if (rewardRaking.myMetal != null)
        {
            imgRaking.sprite = rewardRaking.myMetal;
            imgRaking.gameObject.SetActive(true);
            txtIndexRaking.gameObject.SetActive(false);
        }
        else
        {
            txtIndexRaking.text = rewardRaking.textRaking.ToString();
            txtIndexRaking.gameObject.SetActive(true);
            imgRaking.gameObject.SetActive(false);
        }
        for (int i = 0; i < itemReward.Length; i++)
        {
            // Example: with 3 slots and 2 items the third slot is hidden; with 3 slots and 5 items
            // only the first three items appear.
            if (i >= rewardRaking.lstRewardRakingItem.Length)
            {
                itemReward[i].SetActive(false);
                continue;
            }
            RewardRakingItem rewardRakingItem = rewardRaking.lstRewardRakingItem[i];
            itemReward[i].SetActive(true);
            itemReward[i].transform.Find("ImageIcon").GetComponent<Image>().sprite = rewardRakingItem.imgIcon;
            Image imgMask = itemReward[i].transform.Find("ImageIconMask").GetComponent<Image>();
            Image imgBgMask = itemReward[i].transform.Find("ImageBgMask").GetComponent<Image>();
            // The background mask is always tinted. The icon mask is shown only when the item has
            // a mask sprite, and then it takes the same colour.
            imgBgMask.color = rewardRakingItem.colorgift;
            if (rewardRakingItem.imgIconMask != null)
            {
                imgMask.gameObject.SetActive(true);
                imgMask.sprite = rewardRakingItem.imgIconMask;
                imgMask.color = rewardRakingItem.colorgift;
            }
            else
            {
                imgMask.gameObject.SetActive(false);
            }
            itemReward[i].transform.Find("txtReward").GetComponent<Text>().text = rewardRakingItem.valueReward.ToString();
        }
    }



}

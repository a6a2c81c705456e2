/*
 * Shows a list of reward icons, reusing ItemGive copies made by earlier calls and instantiating
 * more only when the list is longer than the pool, and tells the opening panel when it is closed.
 */
using System.Collections.Generic;
using UnityEngine;

public class PanelReward : MonoBehaviour
{
    public ItemGive itemGive;
    public HideParentPanel hideParentPanel;
    /// <summary>
    /// Pool of clones kept between calls; it grows as needed and is never shrunk.
    /// </summary>
    private List<ItemGive> lstItemGive = new List<ItemGive>();

    public void ShowRewardPanel(List<RewardGiveUI> _lstRewardConstruct, HideParentPanel hidePanel)
    {
        hideParentPanel = hidePanel;
        gameObject.SetActive(true);
        SetValueList(_lstRewardConstruct, itemGive, lstItemGive);
    }
    private void SetValueList(List<RewardGiveUI> _lstRewardConstruct, ItemGive _itemGive, List<ItemGive> _lstItemGive)
    {
        _itemGive.gameObject.SetActive(false);

        for (int i = 0; i < _lstItemGive.Count; i++)
        {
            _lstItemGive[i].gameObject.SetActive(false);
        }

        // The pool size is taken before the loop, so with 3 pooled and 5 rewards, rows 0 to 2 are
        // reused and rows 3 and 4 are created; with 1 reward, rows 1 and 2 stay hidden.
        int count = _lstItemGive.Count;

        for (int i = 0; i < _lstRewardConstruct.Count; i++)
        {
            RewardGiveUI itemReward = _lstRewardConstruct[i];

            if (i >= count)
            {
                ItemGive itemGiveNew = Instantiate(_itemGive, _itemGive.transform.parent);
                itemGiveNew.transform.localScale = Vector3.one;
                itemGiveNew.gameObject.SetActive(true);

                itemGiveNew.SetValue(itemReward.spriteIcon, itemReward.spriteMask, itemReward.num, itemReward.isCar);
                _lstItemGive.Add(itemGiveNew);
            }
            else
            {
                _lstItemGive[i].gameObject.SetActive(true);
                _lstItemGive[i].SetValue(itemReward.spriteIcon, itemReward.spriteMask, itemReward.num, itemReward.isCar);
            }
        }
    }
    /// <summary>
    /// Hides this panel first, then lets the panel passed to the last ShowRewardPanel call close
    /// itself.
    /// </summary>
    public void ButtonClose()
    {
        gameObject.SetActive(false);
        hideParentPanel.HideByCloseButton();
    }
}

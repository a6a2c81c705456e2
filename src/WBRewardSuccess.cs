/*
 * Shows earned rewards as pooled ItemGive entries in two lists, the normal rewards and the
 * last-hit rewards, each with its own template and pool. RewardGiveUI carries one reward's icon,
 * mask, amount and car flag. SetValueList hides the template and every pooled item, then reuses or
 * clones one item per reward, so only the current rewards stay visible.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class RewardGiveUI
{
	public Sprite spriteIcon;
	public Sprite spriteMask;
	public int num;
	public bool isCar;

	public RewardGiveUI()
	{
	}

	public RewardGiveUI(Sprite _spriteIcon, Sprite _spriteMask, int _num, bool _isCar = false)
	{
		spriteIcon = _spriteIcon;
		spriteMask = _spriteMask;
		num = _num;
		isCar = _isCar;
	}

	/// <summary>
	/// Makes a new RewardGiveUI with the four field values copied over; the sprites are the same
	/// object references.
	/// </summary>
	public static RewardGiveUI Instance(RewardGiveUI _rewardGive)
	{
		RewardGiveUI rewardGive = new RewardGiveUI();
		rewardGive.spriteIcon = _rewardGive.spriteIcon;
		rewardGive.spriteMask = _rewardGive.spriteMask;
		rewardGive.num = _rewardGive.num;
		rewardGive.isCar = _rewardGive.isCar;
		return rewardGive;
	}
}
public class WBRewardSuccess : MonoBehaviour
{
	public Text txtLastHit;

	public ItemGive itemGive;
	public ItemGive itemGiveLastHit;

	private List<ItemGive> lstItemGive = new List<ItemGive>();
	private List<ItemGive> lstItemGiveLastHit = new List<ItemGive>();

	public void SetListRewardListSuccess(List<RewardGiveUI> lstRewardConstruct)
	{
		// A null or empty list returns early, so items shown earlier stay visible.
		if (lstRewardConstruct == null || lstRewardConstruct.Count == 0)
		{
			return;
		}

		SetValueList(lstRewardConstruct, itemGive, lstItemGive);
	}

	public void SetListRewardLastHitSuccess(List<RewardGiveUI> lstRewardConstruct)
	{
		if (lstRewardConstruct.Count == 0)
		{
			// An empty last-hit list shows the txtLastHit text; the pooled items are still hidden
			// by SetValueList.
			txtLastHit.gameObject.SetActive(true);
		}
		else
		{
			txtLastHit.gameObject.SetActive(false);
		}

		SetValueList(lstRewardConstruct, itemGiveLastHit, lstItemGiveLastHit);
	}

	void SetValueList(List<RewardGiveUI> _lstRewardConstruct, ItemGive _itemGive, List<ItemGive> _lstItemGive)
	{
		_itemGive.gameObject.SetActive(false);

		for (int i = 0; i < _lstItemGive.Count; i++)
		{
			_lstItemGive[i].gameObject.SetActive(false);
		}

		// The pool size is read before the loop, so items added during it are counted as new.
		int cntEx = _lstItemGive.Count;
		for (int i = 0; i < _lstRewardConstruct.Count; i++)
		{
			var reward = _lstRewardConstruct[i];
			if (i >= cntEx)
			{
				var _item = Instantiate(_itemGive, _itemGive.transform.parent);
				// A clone's scale is reset to one before it is shown.
				_item.transform.localScale = Vector3.one;
				_item.gameObject.SetActive(true);
				_item.SetValue(reward.spriteIcon, reward.spriteMask, reward.num, reward.isCar);
				_lstItemGive.Add(_item);
			}
			else
			{
				_lstItemGive[i].gameObject.SetActive(true);
				_lstItemGive[i].SetValue(reward.spriteIcon, reward.spriteMask, reward.num, reward.isCar);
			}
		}
	}
}

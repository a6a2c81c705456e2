/*
 * Energy refill popup. ShowPopup scales the panel in from zero, shows the gem cost of refilling to
 * five, and marks each energy slot as whole or destroyed. Energy can be bought for 5 gems per
 * missing point, or one point at a time through a rewarded video; PurchaseSuccessedByVideoAds is
 * the success path for the video. Reaching five energy closes the popup, and otherwise the cost
 * text is refreshed and the new slot is animated back in.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.UI;
using DG.Tweening;
using Plugin;
using ObserverFramework;

public class WBPopupEnergy : MonoBehaviour
{
	public Image imgShadow;
	public Text txtNotEnough;
	public Text txtGem;

	public _2dxFX_DestroyedFX[] lstEnergy;

	private float m_EffectColor = 0.4f;
	private float m_TimeEffect = 0.2f;

	public void ShowPopup(bool isNotEnough)
	{
		if (isNotEnough)
		{
			txtNotEnough.gameObject.SetActive(true);
		}
		else
		{
			txtNotEnough.gameObject.SetActive(false);
		}
		
		// The cost is 5 gems per missing point below 5: energy 2 gives 5 × 3 = 15.
		txtGem.text = (5 * (5 - (int)BattleManager.Instance.playerInfo.energy)).ToString();

		this.transform.localScale = Vector3.zero;
		this.gameObject.SetActive(true);

		// The shadow stays off while the panel grows and is turned on when the 0.2 s scale tween
		// ends.
		imgShadow.enabled = false;
		var tween = this.transform.DOScale(Vector3.one, 0.2f);
		tween.OnComplete(delegate()
		{
			imgShadow.enabled = true;
		});

		for (int i = 0; i < lstEnergy.Length; i++)
		{
			// Slots below the current energy are shown whole (Destroyed 0) and the rest destroyed
			// (1): with energy 2, slots 0 and 1 are whole.
			if (i < (int)BattleManager.Instance.playerInfo.energy)
			{
				lstEnergy[i].Destroyed = 0;
			}
			else
			{
				lstEnergy[i].Destroyed = 1;
			}
		}
	}

	public void ButtonPurchaseEnergy()
	{
		var playerInfo = BattleManager.Instance.playerInfo;

		int numberEnergy = 5 - (int)BattleManager.Instance.playerInfo.energy;

		// The gems must cover the full refill; partial purchases are not offered.
		if ((int)playerInfo.gem >= 5 * numberEnergy)
		{
            NotifyInfo.Instance.SetInfo("You got", numberEnergy.ToString(), "energy", true, true);

			playerInfo.SubGem(5 * numberEnergy);
			playerInfo.AddEnergy((int)numberEnergy);

			MainMenu.Instance.worldBossPanel.PurchaseEnergySuccess();

			ButtonCloseEnergy();
			SoundManager.Instance.PlayOnShoot(SoundType.BuySuccess);

			GoogleAnalyticsControl.instance.LogEventHaveLevel(TypeAnalyticsEvent.PurchaseEnergy, "Purchase with gem");
		}
		else
		{
			// When gems are short, only ActiveNotEnoughGem is posted and nothing is spent.
			this.PostEvent(EventID.ActiveNotEnoughGem, true);
		}

		// The click sound plays in both branches, after the success sound when the purchase
		// succeeds.
		SoundManager.Instance.PlayOnShoot(SoundType.Click);
	}

	public void ButtonCloseEnergy()
	{
		this.transform.localScale = Vector3.one;

		imgShadow.enabled = false;
		// Scales from one to zero, then deactivates the object when the tween completes.
		var tween = this.transform.DOScale(Vector3.zero, 0.2f);
		tween.OnComplete(delegate()
		{
			this.gameObject.SetActive(false);
		});

		SoundManager.Instance.PlayOnShoot(SoundType.Click);
	}

	public void ButtonShowVideoAdsEnergy()
	{
		SoundManager.Instance.PlayOnShoot(SoundType.Click);
		// AdMob is used when its reward video is loaded; otherwise Unity Ads is asked.
		if (AdmobController.instance.CheckLoadRewardVideo())
		{
			AdmobController.instance.ShowRewardVideo(TypeVideoAds.AdsRewardEnergy, null);
		}
		else
		{
            UnityAdsControl.instance.ShowUnityAds(TypeVideoAds.AdsRewardEnergy, null);
		}
	}

	public void PurchaseSuccessedByVideoAds()
	{
		SoundManager.Instance.PlayOnShoot(SoundType.BuySuccess);

		var playerInfo = BattleManager.Instance.playerInfo;
		playerInfo.AddEnergy(1);

        NotifyInfo.Instance.SetInfo("You got", 1.ToString(), "energy", true, true);

		// Five or more energy means the bar is full, so the world boss panel is told and the popup
		// closes.
		if ((int)playerInfo.energy >= 5)
		{
			MainMenu.Instance.worldBossPanel.PurchaseEnergySuccess();
			ButtonCloseEnergy();
		}
		else
		{
			txtGem.text = (5 * (5 - (int)BattleManager.Instance.playerInfo.energy)).ToString();
			MainMenu.Instance.worldBossPanel.InitEnergyPanel();

			// The new energy count is the 1-based number of the slot just filled: energy 3
			// animates slot index 2.
			StartCoroutine(AddEnergyToUIEffect((int)playerInfo.energy));
		}

		GoogleAnalyticsControl.instance.LogEventHaveLevel(TypeAnalyticsEvent.PurchaseEnergy, "Purchase with video");
	}

	public IEnumerator AddEnergyToUIEffect(params int[] num)
	{
		float timeEffect = 0.05f;
		for (int i = 0; i < lstEnergy.Length; i++)
		{
			// num holds 1-based slot numbers, so slot i is restored when i + 1 is in num.
			int indexExists = Array.IndexOf(num, i + 1);
			if (indexExists != -1)
			{
				while (lstEnergy[i].Destroyed > 0)
				{
					// Lowers Destroyed by 0.05 each frame, so a slot goes from 1 to 0 in about 20
					// frames; the value is then set to exactly 0.
					lstEnergy[i].Destroyed -= timeEffect;
					yield return new WaitForEndOfFrame();
				}
				lstEnergy[i].Destroyed = 0;
			}
		}
		yield return new WaitForEndOfFrame();
	}
}

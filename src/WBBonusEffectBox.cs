/*
 * Fills a bonus-effect box with two halves, car and drone, each an array of icon images plus a
 * description text. Any argument left null or empty is skipped, so that half keeps what it showed
 * before.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

[Serializable]
public class BonusEffectElement
{
	public Image[] icons;
	public Text description;

	public void SetImage(Sprite[] _sprite)
	{
		for (int i = 0; i < icons.Length; i++)
		{
			icons[i].gameObject.SetActive(false);
		}

		// Icons past the sprite count stay hidden, so the sprite array must not be longer than
		// icons.
		for (int i = 0; i < _sprite.Length; i++)
		{
			icons[i].gameObject.SetActive(true);
			icons[i].sprite = _sprite[i];
		}
	}

	public void SetDescription(string _description)
	{
		description.text = _description;
	}
}

public class WBBonusEffectBox : MonoBehaviour
{
	public BonusEffectElement car = new BonusEffectElement();
	public BonusEffectElement drone = new BonusEffectElement();

	public void SetBonusEffectData(Sprite[] _car = null, Sprite[] _drone = null, string _carBonus = null, string _droneBonus = null)
	{
		if (_car != null)
		{
			car.SetImage(_car);
		}

		if (_drone != null)
		{
			drone.SetImage(_drone);
		}

		// The text is wrapped as a percentage, for example "12" becomes "+12% Health"; the drone
		// line reads "+12% Damage".
		if (_carBonus != null && _carBonus != string.Empty)
		{
			car.SetDescription("+" + _carBonus + "% Health");
		}

		if (_droneBonus != null && _droneBonus != string.Empty)
		{
			drone.SetDescription("+" + _droneBonus + "% Damage");
		}
	}
}

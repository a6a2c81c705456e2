/*
 * One leaderboard row (background, avatar, name, percent of damage dealt) and a rank badge that
 * shows only on the big board. Init resets the row to colors[0], and HighLightPlayer switches it
 * to colors[1], so colors needs at least two entries.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

[Serializable]
public class RankIndex
{
	public GameObject rankobject;
	public Text rank;

	public void Active(string _rank)
	{
		rankobject.SetActive(true);
		rank.text = _rank;
	}

	public void DeActive()
	{
		rankobject.SetActive(false);
	}
}

public class WBLeaderBoardItem : MonoBehaviour
{
	public Image bg;
	public RawImage avatar;
	public Text playerName;
	public Text percentDealed;
	public Color[] colors;
	public Texture defaultUserIcon;
	public RankIndex rankIndex = new RankIndex();

	public void Init (string _playerName, string _percentDealed, bool _bigLdb = false, string rank = null, Texture _avatar = null)
	{
		// Resets the colour first, so a reused row loses any earlier highlight until
		// HighLightPlayer is called again.
		bg.color = colors[0];

		if (_playerName != null)
		{
			// Names without "@" are resolved through GetNamePlayer, and names with "@" are cut at
			// the first "@": "abc@x" shows "abc". If "@" is the first character, the whole string
			// is kept.
			if (!_playerName.Contains("@"))
			{
				playerName.text = WorldBossController.s_Instance.GetNamePlayer(_playerName);
			}
			else
			{
				int index = _playerName.IndexOf('@');
				playerName.text = index <= 0 ? _playerName : _playerName.Remove(index);
			}
		}

		percentDealed.text = _percentDealed + "%";

		// When _bigLdb is false the rank badge is left as it was, not hidden.
		if (_bigLdb)
		{
			rankIndex.Active(rank);
		}

		if (_avatar != null)
		{
			avatar.texture = _avatar;
		}
		else
		{
			// A null avatar falls back to defaultUserIcon, so a pooled row never keeps an earlier
			// player's picture.
			avatar.texture = defaultUserIcon;
		}
	}

	public void HighLightPlayer()
	{
		bg.color = colors[1];
	}
}

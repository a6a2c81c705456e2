/*
 * Builds two leaderboard lists from WorldBossController: the ranked top list under
 * leaderBoardGroup and the rows around the current player under bottomGroup. Both use pooled rows
 * cloned from one template. A row is reused by index, a new clone is made only when the data list
 * is longer than the pool, and pool entries past the data count are hidden. The rebuild runs on
 * every OnEnable, so the rows reflect the controller's lists each time the panel opens.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WBLeaderBoardPanel : MonoBehaviour
{
	public GameObject leaderBoardGroup;
	public GameObject bottomGroup;
	public WBLeaderBoardItem leaderboardItem;
	public List<WBLeaderBoardItem> listLeaderboardItem = new List<WBLeaderBoardItem>();
	public List<WBLeaderBoardItem> listLeaderboardAround = new List<WBLeaderBoardItem>();

	void OnEnable()
	{
		InitPanel();
	}

	/// <summary>
	/// Rows are pooled: existing items are reused by index and new ones are created only when the
	/// list grows. Extra rows from a longer earlier list are hidden.
	/// </summary>
	public void InitPanel()
	{
		// The pool size is taken before any clones are added; from that index on, rows are new.
		int cnt = listLeaderboardItem.Count;
		for (int i = WorldBossController.s_Instance.GetLeaderBoardList().Count; i < cnt; ++i)
		{
			listLeaderboardItem[i].gameObject.SetActive(false);
		}

		for (int i = 0; i < WorldBossController.s_Instance.GetLeaderBoardList().Count; ++i)
		{
			UserDamagedData player = WorldBossController.s_Instance.GetLeaderBoardList()[i];
			if (i >= cnt)
			{
				WBLeaderBoardItem item = (WBLeaderBoardItem)Instantiate(leaderboardItem, leaderBoardGroup.transform);
				item.gameObject.SetActive(true);
				// An empty name falls back to the id, and the fraction is scaled to a percent with
				// "F" formatting: 0.1234 becomes "12.34". The rank is 1-based: i = 0 shows "1".
				item.Init(player.name != string.Empty ? player.name : player.id, (player.totalPercentDamagedDealed * 100f).ToString("F"), true, (i+1).ToString(), player.avatar);

				// The highlight must come after Init, because Init resets the background colour.
				if (player.id == WorldBossController.s_Instance.currentUser.id)
				{
					item.HighLightPlayer();
				}

				listLeaderboardItem.Add(item);
			}
			else
			{
				WBLeaderBoardItem item = listLeaderboardItem[i];
				item.gameObject.SetActive(true);
				item.Init(player.name != string.Empty ? player.name : player.id, (player.totalPercentDamagedDealed * 100f).ToString("F"), true, (i+1).ToString(), player.avatar);

				if (player.id == WorldBossController.s_Instance.currentUser.id)
				{
					item.HighLightPlayer();
				}
			}
		}

		// The "around" rows pass no rank, only the avatar.
		int cnt2 = listLeaderboardAround.Count;
		// Around rows past the new data count are hidden, as in the top list.
		for (int i = WorldBossController.s_Instance.GetLeaderBoardAround().Count; i < cnt2; ++i)
		{
			listLeaderboardAround[i].gameObject.SetActive(false);
		}

		if (WorldBossController.s_Instance.GetLeaderBoardAround().Count > 0)
		{
			for (int i = 0; i < WorldBossController.s_Instance.GetLeaderBoardAround().Count; ++i)
			{
				UserDamagedData player = WorldBossController.s_Instance.GetLeaderBoardAround()[i];
				if (i >= cnt2)
				{
					WBLeaderBoardItem item = Instantiate(leaderboardItem, bottomGroup.transform);
					item.gameObject.SetActive(true);
					string playerName = WorldBossController.s_Instance.GetNamePlayer(player.id);
					// Around rows pass false and a null rank, so their rank badge is left alone;
					// only the name, percent and avatar change.
					item.Init(player.name != string.Empty ? player.name : player.id, (player.totalPercentDamagedDealed * 100f).ToString("F"), false, null, player.avatar);

					if (player.id == WorldBossController.s_Instance.currentUser.id)
					{
						item.HighLightPlayer();
					}

					listLeaderboardAround.Add(item);
				}
				else
				{
					WBLeaderBoardItem item = listLeaderboardAround[i];
					item.gameObject.SetActive(true);
					string playerName = WorldBossController.s_Instance.GetNamePlayer(player.id);
					item.Init(player.name != string.Empty ? player.name : player.id, (player.totalPercentDamagedDealed * 100f).ToString("F"), false, null, player.avatar);

					if (player.id == WorldBossController.s_Instance.currentUser.id)
					{
						item.HighLightPlayer();
					}
				}
			}
		}
	}
}

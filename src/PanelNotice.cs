/*
 * Shows a paged notice panel whose pages depend on the player's level, tracks which notices have
 * been read, and saves that read state as JSON in PlayerPrefs under the "Notice" key. Init runs
 * once: it works out the level from experience, loads the read flags, turns on each matching
 * content page, clones one indicator dot per shown page, records which content each page holds in
 * pageID, and subscribes to the scroll snap's page changes. CheckFirstTime opens the panel only
 * when some shown page is unread, and Start then jumps to the first unread page. Viewing a page
 * through CountPage marks it read and highlights its dot, and OnDisable saves the flags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public class PanelNotice : UIPanelCommon
{
		/// <summary>
		/// Sizes the read-flag array; content ids are used as indexes into it, so each id must lie
		/// between 0 and 254.
		/// </summary>
		public static int MAX_NOTICE = 255;
		public static PanelNotice s_Instance;
		public GameObject star;
		bool isLoaded;
		/// <summary>
		/// Its read array holds one flag per content id, 0 for unread and 1 for read, and the whole
		/// object is what gets saved.
		/// </summary>
		public NoticeJson noticeJson;

		public ScrollSnap scrollSnap;
		public UINoticeContent[] contentList;
		public Image sampleDot;
		public Color32[] pageDotColor;
		public List<Image> pageDot = new List<Image>();
		/// <summary>
		/// Maps a shown page index to a contentList index; if only contentList entries 0 and 2
		/// qualify, this is [0, 2], so page 1 shows contentList[2].
		/// </summary>
		public List<int> pageID = new List<int>(); //contentList id
		int m_UserLevel;
		public int m_CurrentPage;
		/// <summary>
		/// Stays -1 when no unread page was found or CheckFirstTime never ran; Start then falls
		/// back to page 0.
		/// </summary>
		int m_firstpage = -1;

		void Awake()
		{
				s_Instance = this;
		}

		void Init()
		{
				// CheckFirstTime and Start both call Init, so without this guard the dots would be
				// cloned twice and OnPageChange subscribed twice.
				if (isLoaded)
						return;
				int currentExp = (int)BattleManager.Instance.playerInfo.experience;
				m_UserLevel = BattleManager.Instance.getPlayerLvlbyExp(currentExp);
				isLoaded = true;
				LoadLocalData();

				//Show pages
				star.SetActive(false);
				for (int i = 0; i < contentList.Length; i++) {
						// A page shows for levels in the half-open range [userLevelToShow,
						// userLevelToHide); with 5 and 10 it shows for levels 5 through 9.
						if (m_UserLevel >= contentList[i].userLevelToShow && m_UserLevel < contentList[i].userLevelToHide) {
								// Each clone gets the template's parent and scale, so the dots
								// appear in the same order as the pages.
								Image newDot = Instantiate(sampleDot, sampleDot.transform.position, sampleDot.transform.rotation) as Image;
								newDot.transform.SetParent(sampleDot.transform.parent);
								newDot.transform.localScale = sampleDot.transform.localScale;
								pageDot.Add(newDot);
								pageID.Add(i);
								//Active
								contentList[i].gameObject.SetActive(true);

								// The star lights if any shown notice is still unread.
								if (noticeJson.read[contentList[i].id] == 0) {
										star.SetActive(true);
								}
						} else
								contentList[i].gameObject.SetActive(false);
				}
				// The template is hidden after cloning so exactly one dot per shown page stays
				// visible.
				sampleDot.gameObject.SetActive(false);

				scrollSnap.onPageChange += OnPageChange;
		}

		void LoadLocalData()
		{
				// A fresh array is made before loading, and the saved flags are copied into it;
				// with no saved key, the new array, all unread, is saved at once.
				noticeJson.read = new int[MAX_NOTICE];
				if (!PlayerPrefs.HasKey("Notice")) {
						PlayerPrefs.SetString("Notice", JsonUtility.ToJson(noticeJson));
				} else {
						NoticeJson load = JsonUtility.FromJson<NoticeJson>(PlayerPrefs.GetString("Notice"));
						for (int i = 0; i < load.read.Length; i++)
								noticeJson.read[i] = load.read[i];
				}
		}

		int GetFirstPage()
		{
				// Returns a shown-page index, not a content id, and sets the star to match whether
				// any unread page remains.
				for (int i = 0; i < pageID.Count; i++) {
						int idContent = contentList[pageID[i]].id;
						if (noticeJson.read[idContent] == 0) {
								star.SetActive(true);
								return i;
						}
				}
				star.SetActive(false);
				return -1;
		}

		public void CheckFirstTime()
		{
				Init();
				m_firstpage = GetFirstPage();
				// When every shown notice has been read, the panel stays hidden.
				if (m_firstpage == -1) {
						gameObject.SetActive(false);
						return;
				} else {
						gameObject.SetActive(true);
				}
		}

		void Start()
		{
				Init();
				if (m_firstpage == -1)
						m_firstpage = 0;
				SetPage(m_firstpage);
		}

		void OnDisable()
		{
				// Refreshes the star for pages read during this visit before the flags are saved.
				GetFirstPage();
				PlayerPrefs.SetString("Notice", JsonUtility.ToJson(noticeJson));
		}

		void CountPage()
		{
				if (m_CurrentPage == -1)
						m_CurrentPage = 0;
				SoundManager.Instance.PlayOnShoot(SoundType.ElevatorButton);
				//Turn off
				for (int i = 0; i < pageDot.Count; i++) {
						pageDot [i].color = pageDotColor [0];
				}
				// Every dot is reset to pageDotColor[0] first, so only the current page's dot ends
				// up with pageDotColor[1]; the bound check skips marking when there are no dots.
				if (m_CurrentPage < pageDot.Count) {
						pageDot [m_CurrentPage].color = pageDotColor [1];

						noticeJson.read[contentList[pageID[m_CurrentPage]].id] = 1;
				}
		}

		public void OnPageChange(int page)
		{
				// Repeated events for the same page are ignored, so the sound and read marking
				// happen only on a real change.
				if (page == m_CurrentPage)
						return;
				m_CurrentPage = page;
				CountPage();
		}

		void SetPage(int page)
		{
				Debug.Log("Show notice page : " + page);
				// Any exception from ChangePage or CountPage is logged as a warning and swallowed,
				// leaving the panel open.
				try {
						scrollSnap.ChangePage(page);
						CountPage();
				} catch (Exception e) {
						Debug.LogWarning(e.Message);
				}
		}

		public void NextPage(int amount = 1)
		{
				SoundManager.Instance.PlayOnShoot(SoundType.Click);

				// Wraps around both ways: with 3 pages, going forward from page 2 gives 3, which
				// becomes 0, and going back from page 0 gives -1, which becomes 2.
				int page = m_CurrentPage += amount;
				if (page >= pageDot.Count)
						page = 0;
				if (page < 0)
						page = pageDot.Count - 1;
				SetPage(page);
		}

		public void ClosePanel()
		{
				SoundManager.Instance.PlayOnShoot(SoundType.Click);
				// Closing moves on to the next page while pages remain and hides the panel only
				// from the last one.
				if (m_CurrentPage + 1 < pageDot.Count)
						SetPage(m_CurrentPage + 1);
				else
						gameObject.SetActive(false);
		}

		public void ShareLink()
		{
				SoundManager.Instance.PlayOnShoot(SoundType.Click);
				FacebookManager.Instance.ShareLink();
		}

		public void RateGame()
		{
				SoundManager.Instance.PlayOnShoot(SoundType.Click);
				Application.OpenURL("market://details?id=" + Application.identifier);
				GoogleAnalyticsControl.instance.LogSocialClickRateApp();
		}
}

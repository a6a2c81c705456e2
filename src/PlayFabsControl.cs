/*
 * Connects the game to PlayFab through one persistent instance that logs in with the device ID,
 * reads statistics, title data and user data, and writes scores, backups, the display name and the
 * avatar back. Most of startup runs inside Login's success callback: it stores the player's
 * PlayFab ID in CustomIDLogin, copies server statistics into local high scores, applies title data
 * (version check, event flags, lotto number), syncs the avatar and requests the weekly
 * leaderboard. Each leaderboard refresh fills a PlayFabLeaderboard in two passes, first the top
 * entries and then the entries around the player. Each pass posts ServerLoading, ServerLoaded or
 * ServerError with the leaderboard index. Other players seen on leaderboards are cached in
 * worldPlayers, and their user data and avatars are fetched by coroutines. Several write calls
 * return silently while the client is not logged in.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using PlayFab.ClientModels;
using PlayFab;
using System;
using UniRx;
using CielaSpike;

public class PlayFabsControl : MonoBehaviour {

	/// <summary>
	/// These names are used as PlayerPrefs/Profile keys, PlayFab statistic names and user or title
	/// data keys, so changing a value stops the code from finding data already stored under the old
	/// name.
	/// </summary>
	public static string DISPLAY_NAME_KEY = "PlayerName";
	public static string CUSTOM_NAME_KEY = "CustomName";
	public static string EXP_KEY="EXP";
	public static string HIGH_SCORE_KEY = "Highscore";
	public static string HIGH_SCORE_WEEKLY_KEY = "HighscoreWeekly";
	public static string HIGH_SCORE_DAILY_KEY = "ScoreDaily";
	public static string NETWORTH_KEY = "Networth";
	public static string REQUESTBACKUP_KEY = "RequestBackup";
	public static string HIGH_SCORE_EVENT_KEY = "HalloweenEvent";

	/// <summary>
	/// Keys read from or written to user data, title data or statistics by the calls below;
	/// WeeklyReward, Cheat and RequestBackup are read as statistics, not user data.
	/// </summary>
	public static string BACKUPDATA_KEY = "BackupData";
	public static string WEEKLYREWARD_KEY = "WeeklyReward";
	public static string DAILYREWARD_KEY = "DailyReward";
	public static string REWARDMESSAGE_KEY = "RewardMessage";
	public static string REWARDCONTENTS_KEY = "RewardContents";
	public static string LOTTONUMBER_KEY = "WeeklyLotto";
	public static string EVENTWINNER_KEY = "EventWinner";
	public static string LEADERBOARD_SETTING_KEY = "LeaderboardSetting";
	public static string ENABLEGIFT_KEY = "EnableGiftCode";
	public static string EVENT_HALLOWEEN_KEY = "EventHalloween";
	public static string EVENT_XMAS_KEY = "EventXmas";
	public static string LAST_VERSION_KEY = "Lastversion";
	public static string AVATAR_KEY = "Avatar";
	public static string AVATAR_URL_KEY = "ProfileImageUrl";
	public static string EVENT_XMAS2017_REWARD = "EventXmasReward2017";
	public static string CURRENT_CAR_KEY="CurrentCar";
	public static string CURRENT_CAR_COLOR_KEY="CurrentCarColor";
	/// <summary>
	/// Number of user-data entries, Avatar0 to Avatar3, that ActionGetDataWorldPlayers joins to
	/// rebuild a chunked avatar.
	/// </summary>
	public static int MAX_AVATAR_CHUNK = 4;
	public static string USER_LEVEL_KEY="Level";
	public static string USER_CHEAT_KEY="Cheat";
	public const int MAX_AVATAR_BLOCK = 1024;

	public string PlayFabId = "YOUR_PLAYFAB_TITLE_ID";
	/// <summary>
	/// LEADERBOARD_NUM is both each leaderboard's amount (set in Start) and the count of top
	/// entries requested; LEADERBOARD_AROUND_NUM is the count requested around the player.
	/// </summary>
	public static int LEADERBOARD_NUM=20;
	public static int LEADERBOARD_AROUND_NUM=10;
	/// <summary>
	/// Size of the raw RGB24 texture rebuilt from chunked avatar data; the decompressed bytes must
	/// hold 32 * 32 * 3 = 3072 bytes for LoadRawTextureData.
	/// </summary>
	public static int AVATAR_W = 32;
	public static int AVATAR_H = 32;
	/// <summary>
	/// SetAvatar rescales every uploaded avatar to this size before PNG encoding.
	/// </summary>
	public static int AVATAR_NEW_W = 128;
	public static int AVATAR_NEW_H = 128;
	public string avatarImageFile; 


	/// <summary>
	/// Indexed by the type argument of the leaderboard calls: 0 all-time, 1 weekly, 2 daily, 3
	/// event and 4 net worth, as passed by the Init methods. The arrays inside each one must hold
	/// at least as many slots as the counts requested.
	/// </summary>
	public PlayFabLeaderboard[] leaderboard;
	public string lottoNumber="8941";
	/// <summary>
	/// Last statistics snapshot written by GotHighscoreData and read by OverrideLocalData.
	/// </summary>
	public Dictionary<string, int> playerStatics;
	public PlayFabUserData currentPlayer;
	public PlayFabUserData eventWinnerUser;
	/// <summary>
	/// Seconds a leaderboard counts as fresh; GetLeaderBoardDataByType skips the server request
	/// inside this window.
	/// </summary>
	public float timeBetween2Loading=60;

	public ImgurResponseJson imgurJson=new ImgurResponseJson();


	public bool playerHasAvatar = false;

	private List<string> m_UserDataKeyList = new List<string> ();
	private Dictionary<string,string> m_PlayerData;
	/// <summary>
	/// Starts empty so GetTitleDataValue returns an empty string before title data arrives;
	/// ActionGetTitleData replaces it as a whole.
	/// </summary>
	private Dictionary<string,string> m_TitleData=new Dictionary<string, string>();

	public string CustomIDLogin;

	/// <summary>
	/// Lets GetUserDataRoutine keep only one user-data request in flight; it is set before the
	/// request and cleared in both callbacks.
	/// </summary>
	private bool m_IsLoadingUserData = false;
	/// <summary>
	/// Set from the Cheat statistic in GotWeeklyReward and exposed through isCheater.
	/// </summary>
	private bool m_Cheated=false;
	/// <summary>
	/// Blocks overlapping Login calls; both the success and the error callback clear it, so a
	/// failed login can be retried.
	/// </summary>
	private bool m_IsLoging = false;
	private UserBackupData m_UserBackupJson=new UserBackupData();

	/// <summary>
	/// The player's position on the event leaderboard (type 3), set only when their event score is
	/// non-zero; -1 until then.
	/// </summary>
	public int indexEventLeaderboard = -1;

	public bool NewlyCreated=false;
	public bool isLoadTitleDataDone = false;
	public int eventHalloween=0;
	public int eventXmas=0;
	public int enableGiftCode=0;

	public static PlayFabsControl s_Instance;
	/// <summary>
	/// Other players keyed by PlayFab ID, filled by AddUserToDict and completed later by the avatar
	/// and user-data callbacks.
	/// </summary>
	public Dictionary<string,PlayFabUserData> worldPlayers;

	public Texture2D avatarTest;
	public Texture2D avatarDefault;
	/// <summary>
	/// Holds the weekly reward amount between WeeklyReward and the arrival of the reward message in
	/// GetWeeklyReward.
	/// </summary>
	private int m_Reward=0;

	public class UploadJson
	{
		public string image;
		public string type;
		public UploadJson(string image,string type)
		{
			this.image = image;
			this.type = type;
		}
	}

    /// <summary>
    /// Sent as ProfileConstraints on both leaderboard requests and can be replaced from the
    /// LeaderboardSetting title data entry. The around-player pass reads Profile.AvatarUrl, so
    /// these constraints must make profiles come back.
    /// </summary>
    public PlayerProfileViewConstraints profileInfoSetting;
    /// <summary>
    /// Decides what the login result carries; the login callback reads PlayerStatistics, UserData,
    /// AccountInfo and TitleData from the payload, so all of them must be requested.
    /// </summary>
    public GetPlayerCombinedInfoRequestParams loginRequestParams;



	void Awake()
	{
		// The first instance becomes the singleton and survives scene loads when it is a root
		// object, since DontDestroyOnLoad acts on root objects; any later copy destroys its own
		// GameObject.
		if (s_Instance == null) {
			s_Instance = this;
			if (transform.parent == null) {
				DontDestroyOnLoad (this);
			}
		} else if (this != s_Instance) {
			Destroy (this.gameObject);
		}

		// Sets the process-wide certificate check for System.Net requests, so it affects every
		// HttpWebRequest in the app, not only PlayFab's.
		System.Net.ServicePointManager.ServerCertificateValidationCallback = OnRemoteCertificateValidationCallback;
	

	}


	void LoadAvatarFromFile(string path)
	{
		// A 2x2 placeholder is enough because LoadImage resizes the texture to the size of the
		// image in the file.
		currentPlayer.Avatar = new Texture2D (2, 2,TextureFormat.RGB24,false);
		currentPlayer.Avatar.LoadImage (System.IO.File.ReadAllBytes (path));
		currentPlayer.Avatar.Apply ();
	}

	void LoadAvatarFromWWW(WWW www)
	{
		// Callback for DownloadFileFromUrl, run after the downloaded bytes are already saved to
		// disk.
		currentPlayer.Avatar = www.texture;

	}
	

	// Use this for initialization
	void Start () {
		m_UserDataKeyList.Add (CURRENT_CAR_COLOR_KEY);
		m_UserDataKeyList.Add (USER_LEVEL_KEY);

		// Order matters here: currentPlayer must exist before LoadAvatarFromFile writes into it,
		// TitleId must be set before Login, and the leaderboards must be initialised before the
		// login callback requests the weekly board.
		currentPlayer = new PlayFabUserData (string.Empty, string.Empty, -1, 0, null);
		eventWinnerUser = new PlayFabUserData (string.Empty, string.Empty, -1, 0, null);
		avatarImageFile = System.IO.Path.Combine(Application.persistentDataPath,"avatar.png"); 

		if (System.IO.File.Exists (avatarImageFile)) {
			Debug.Log ("Load avatar from local");
			LoadAvatarFromFile (avatarImageFile);
		}

		PlayFabSettings.TitleId = PlayFabId;

		currentPlayer.Name = PlayerPrefs.GetString(DISPLAY_NAME_KEY,string.Empty);
		// Keeps the lotto number saved by an earlier run until title data delivers a new one.
		lottoNumber = PlayerPrefs.GetString (LOTTONUMBER_KEY, "0214");
		worldPlayers = new Dictionary<string, PlayFabUserData> ();

		playerStatics = new Dictionary<string, int> ();

		// Each leaderboard gets its amount before Init runs.
		for (int i = 0; i < leaderboard.Length; i++) {
			leaderboard [i].amount = LEADERBOARD_NUM;
			leaderboard [i].Init ();
		}

		Login ();

		// Every InMainMenu event calls SceneLoaded with the event parameter cast to bool, which
		// either retries login or refreshes the reward, cheat and backup statistics.
		ObserverFramework.EventDispatcherExtension.RegisterListener(this, EventID.InMainMenu, (sender, param) => SceneLoaded ((bool)param));

	}
	/// <summary>
	/// Builds a snapshot of name, experience, gems, coins, the no-ads flag and car upgrades, then
	/// stores it as one JSON value under BackupData. notify only decides whether DoneSaveUserBackup
	/// runs after the write succeeds. Numbers are cast to int, and noAds keeps its default when ads
	/// are not removed.
	/// </summary>
	public void SaveUserBackup(bool notify = true)
	{
		if (!PlayFabClientAPI.IsClientLoggedIn ()) {
			return;
		}
		UserBackupData m_UserBackupJson_New=new UserBackupData();
		m_UserBackupJson_New.name=currentPlayer.Name;
		m_UserBackupJson_New.exp=(int)BattleManager.Instance.playerInfo.experience;
		m_UserBackupJson_New.gem=(int)BattleManager.Instance.playerInfo.gem;
		m_UserBackupJson_New.coin=(int)BattleManager.Instance.playerInfo.coin;
		if ((bool)Profile.Instance.IsRemoveAds)
			m_UserBackupJson_New.noAds=1;
		// The car data is nested as a JSON string inside the backup JSON, so SyncBackupData has to
		// parse it in a second step.
		m_UserBackupJson_New.carData=JsonUtility.ToJson(CarModel.carUpgradeInfoJson);
		if (notify) {
			Dictionary<string, string> lstData1=new Dictionary<string, string>();
			lstData1.Add (BACKUPDATA_KEY, JsonUtility.ToJson (m_UserBackupJson_New));
			SetUserData (lstData1,DoneSaveUserBackup );
		} else {
			Dictionary<string, string> lstData1=new Dictionary<string, string>();
			lstData1.Add (BACKUPDATA_KEY, JsonUtility.ToJson (m_UserBackupJson_New));
			SetUserData (lstData1);
		}
	}

	void DoneSaveUserBackup()
	{
		NotifyInfo.Instance.SetInfo ("Notice :","Your data has been backed up",".",true,true);
	}


	void ActionGetData(Dictionary<string,string> lstDictionary)
	{
		m_PlayerData = new Dictionary<string,string> ();
		foreach (KeyValuePair<string,string> pair in lstDictionary) {
			m_PlayerData.Add (pair.Key,pair.Value);
		}
	}

	int ConvertCompareInteger(string bundleVersion)
	{
		string[] digits = bundleVersion.Split ('.');
		// Weighs the first three dot-separated parts, so "1.2.10" becomes 1002010 and "1.3.0"
		// becomes 1003000. Fewer than three parts throws, and parts that are not digits make
		// int.Parse throw.
		return int.Parse (digits [0]) * 1000000 + int.Parse (digits [1]) * 1000 + int.Parse (digits [2]);
	}

	/// <summary>
	/// Replaces the cached title data, then compares the app version with the server's. Both the
	/// Lastversion and Android entries must exist, or the indexers throw; the comparison uses the
	/// Android entry. For example, app 1.2.10 (1002010) against server 1.3.0 (1003000) is lower, so
	/// the update panel is shown.
	/// </summary>
	void ActionGetTitleData(Dictionary<string,string> lstDictionary)
	{

		m_TitleData = new Dictionary<string,string> ();
		foreach (KeyValuePair<string,string> pair in lstDictionary) {
			m_TitleData.Add (pair.Key,pair.Value);
		}

		int current_verison = ConvertCompareInteger (Application.version);
		int last_verison= ConvertCompareInteger (m_TitleData[LAST_VERSION_KEY]);
		last_verison = ConvertCompareInteger (m_TitleData["Android"]);
		Debug.Log ("Userverion = "+current_verison);
		Debug.Log ("Lastverion = "+last_verison);
		if (current_verison < last_verison) {
			Debug.Log ("Please update.");
            if (PanelNotice.s_Instance != null) {
                PanelNotice.s_Instance.gameObject.SetActive(false);
            }
            NotifyInfo.Instance.panelUpdate.SetActive (true);
			NotifyInfo.Instance.character.SetActive (true);
		} else {
			Debug.Log ("Lastest version");
		}
			


		// int.Parse throws on non-numeric values, which ends the method early and leaves
		// isLoadTitleDataDone false.
		if (m_TitleData.ContainsKey (EVENT_HALLOWEEN_KEY)) {
			int value = int.Parse (m_TitleData [EVENT_HALLOWEEN_KEY]);
			eventHalloween = value;
		}
		if (m_TitleData.ContainsKey (EVENT_XMAS_KEY)) {
			int value = int.Parse (m_TitleData [EVENT_XMAS_KEY]);
			eventXmas = value;
		}

		if (m_TitleData.ContainsKey (LOTTONUMBER_KEY)) {
			lottoNumber = m_TitleData [LOTTONUMBER_KEY];
			// Saved locally so the next startup shows this number before login finishes.
			PlayerPrefs.SetString (LOTTONUMBER_KEY, lottoNumber);
		}

		if (m_TitleData.ContainsKey (EVENTWINNER_KEY)) {
			eventWinnerUser = JsonUtility.FromJson<PlayFabUserData> (m_TitleData [EVENTWINNER_KEY]);

		}

        if (m_TitleData.ContainsKey(LEADERBOARD_SETTING_KEY))
        {
            Debug.Log("Sync leaderboard setting.");
            profileInfoSetting = JsonUtility.FromJson<PlayerProfileViewConstraints>(m_TitleData[LEADERBOARD_SETTING_KEY]);
        }

        DataManager.s_Instance.IsFistRoad_EventChristmas ();

        // Reached only if every earlier step succeeded, so other code can use this flag to wait
        // for complete title data.
        isLoadTitleDataDone = true;
		if (eventXmas != 0)
		{
			GoogleAnalyticsControl.instance.LogScreen(ScreenLog.EventChristmas);
		}
	}

	public string GetTitleDataValue(string key)
	{
		if (m_TitleData.ContainsKey (key)) {
			return m_TitleData [key];
		}
		return string.Empty;
	}
	/// <summary>
	/// Skips the request while the cached board is still fresh. With lastTimeUpdate 100, Time.time
	/// 130 and a 60-second window, 30 &lt; 60, so ServerLoaded is posted at once and nothing is
	/// fetched. type must be a valid index into leaderboard.
	/// </summary>
	public void GetLeaderBoardDataByType(string key,int type)
	{
		if (Time.time - leaderboard [type].lastTimeUpdate < timeBetween2Loading) {
			ObserverFramework.EventDispatcherExtension.PostEvent(this, EventID.ServerLoaded,type);
			return;
		}
		GetLeaderBoardData (leaderboard [type], key, 0, LEADERBOARD_NUM, type);
	}


	void DebugDictionary(Dictionary<string,UserDataRecord> dic)
	{
		foreach (string key in dic.Keys) {
			Debug.Log (key + " = " + dic[key].Value);
		}
	}

	/// <summary>
	/// Logs in with the device's unique identifier and CreateAccount set to true, so the first run
	/// creates an account and later runs on the same device return to it.
	/// </summary>
	public void Login(System.Action loginDone=null,System.Action loginFail=null)
	{
        if (m_IsLoging)
        {
            Debug.Log("Loging ...");
            return;
        }
        m_IsLoging = true;
		var request = new LoginWithCustomIDRequest 
		{ 
			TitleId = PlayFabId,
			CreateAccount= true,
            CustomId = SystemInfo.deviceUniqueIdentifier,
           InfoRequestParameters = loginRequestParams
		};
		PlayFabClientAPI.LoginWithCustomID(request, result => {
            m_IsLoging = false;
            CustomIDLogin = result.PlayFabId;
            Dictionary<string,int> playerStaticsData=new Dictionary<string, int> ();
            // Collects the statistics sent with the login so they can be used for high scores and
            // for rewards without a second request.
            foreach (StatisticValue value in result.InfoResultPayload.PlayerStatistics) {
				playerStaticsData.Add (value.StatisticName, value.Value);
				Debug.Log ("Got" + value.StatisticName);
			}
			// New accounts skip GotHighscoreData, because it would store 0 locally for every
			// statistic the server doesn't have yet.
			if (result.NewlyCreated) {
				NewlyCreated = true;
			} else {
				NewlyCreated = false;
				GotHighscoreData (playerStaticsData);
			}

			// loginDone runs before the avatar, title data and leaderboard steps below, so none of
			// those are done when it runs.
			if (loginDone != null) 
				loginDone ();
				

			// When user data holds an avatar URL, it is copied to the account's avatar if the
			// account has none, and the image is downloaded when no local avatar file exists.
			if (result.InfoResultPayload.UserData.ContainsKey (AVATAR_URL_KEY)) {
				if (string.IsNullOrEmpty (result.InfoResultPayload.AccountInfo.TitleInfo.AvatarUrl)) {
					Debug.Log ("No avatar url yet.");
					UpdateAvatarUrl (result.InfoResultPayload.UserData [AVATAR_URL_KEY].Value);
				}
				if (!System.IO.File.Exists (avatarImageFile)) {
					Debug.Log ("Download avatar from server.");
					PlayerPrefs.SetString ("currentavartarurl",result.InfoResultPayload.UserData [AVATAR_URL_KEY].Value);
					StartCoroutine (DownloadFileFromUrl (result.InfoResultPayload.UserData [AVATAR_URL_KEY].Value, avatarImageFile, LoadAvatarFromWWW));
						
				}
			}
			ActionGetTitleData (result.InfoResultPayload.TitleData);
		

			// A player with no saved display name is named after their PlayFab ID, both on the
			// server and locally.
			if (string.IsNullOrEmpty (currentPlayer.Name)) {
				Debug.Log ("Set PlayFabID to display name.");
				SetPlayerDisplayName (CustomIDLogin);
                Profile.Instance.Save (DISPLAY_NAME_KEY, CustomIDLogin);
            }

			GetLeaderBoardDataByType (HIGH_SCORE_WEEKLY_KEY, 1);
			// Uses the same login statistics to deliver weekly rewards, set the cheat flag and
			// restore a requested backup.
			GotWeeklyReward(playerStaticsData);
			if (result.InfoResultPayload.UserData.ContainsKey (EVENT_XMAS2017_REWARD)) {
				int value = 0;
				// TryParse leaves 0 on bad text; the catch covers exceptions from the assignment,
				// such as EventController.s_Instance being null.
				try {
					int.TryParse (result.InfoResultPayload.UserData [EVENT_XMAS2017_REWARD].Value, out value);
					EventController.s_Instance.rewardXmas2017 = value;
				} catch (System.Exception) {
					Debug.LogError ("Error EVENT_XMAS2017_REWARD");
				}
			}

            MainMenu.Instance.panelEvent.SetStarStatus();

		}, error => {
            m_IsLoging = false;
			Debug.Log("Error logging in player with custom ID: " + error.ErrorMessage);
			if (loginFail != null)
				loginFail ();

		});
	}

	/// <summary>
	/// The colour is written both as public user data, which ActionGetDataWorldPlayers parses with
	/// int.Parse for other players, and as a statistic.
	/// </summary>
	public void SubmitCarColor()
	{
		
		var updates = new Dictionary<string, string>();
		updates.Add( CURRENT_CAR_COLOR_KEY ,((int)BattleManager.Instance.CurrentCarColor).ToString());
		SetUserData(updates);
		SubmitStatic( CURRENT_CAR_COLOR_KEY, (int)BattleManager.Instance.CurrentCarColor);
	}

	/// <summary>
	/// Refreshes the all-time, weekly and daily boards, indexes 0, 1 and 2; each call obeys the
	/// freshness window.
	/// </summary>
	public void InitLeaderboard()
	{
		if (!PlayFabClientAPI.IsClientLoggedIn()) {
					return;
				}
		GetLeaderBoardDataByType (HIGH_SCORE_KEY, 0);

		GetLeaderBoardDataByType (HIGH_SCORE_WEEKLY_KEY, 1);
		GetLeaderBoardDataByType (HIGH_SCORE_DAILY_KEY, 2);
	}

	public void InitLeaderboardEvent()
	{
		if (!PlayFabClientAPI.IsClientLoggedIn()) {
					return;
				}
		GetLeaderBoardDataByType (HIGH_SCORE_EVENT_KEY, 3);
		
	}

	public void InitLeaderboardNetWorth()
	{
		if (!PlayFabClientAPI.IsClientLoggedIn()) {
					return;
				}
		GetLeaderBoardDataByType (NETWORTH_KEY, 4);
	}

	/// <summary>
	/// Wraps one name and value in a statistics update; action runs only after the server accepts
	/// it.
	/// </summary>
	public void SubmitStatic(string key,int score,Action action=null)
	{
		

		if (!PlayFabClientAPI.IsClientLoggedIn()) {
			return;
		}
		var request = new UpdatePlayerStatisticsRequest {
			Statistics= new List<StatisticUpdate>(){
				new StatisticUpdate{
					StatisticName=key,
					Value = score
				}
			}
		};
		SetUserStats (request.Statistics,action);
	}
	/// <summary>
	/// Returns the server value, or 0 when the statistic is missing, after writing it to obscured
	/// local storage; a missing statistic therefore resets the local value to 0.
	/// </summary>
	int OverrideLocalData(string key)
	{
		int local = 0;
		if (playerStatics.ContainsKey (key)) {
			playerStatics.TryGetValue(key,out local);
		}
		Profile.Instance.SaveObscured (key, local);
		return local;
	}

	/// <summary>
	/// Reads three control statistics: a positive WeeklyReward delivers a reward, a positive Cheat
	/// sets the cheat flag, and a positive RequestBackup restores the server backup. Missing
	/// statistics read as 0 and trigger nothing.
	/// </summary>
	void GotWeeklyReward(Dictionary<string,int> stats)
	{
		int reward=0;
		stats.TryGetValue (WEEKLYREWARD_KEY, out reward);
		if (reward > 0) {
			WeeklyReward (reward);
		}
		reward = 0;
		stats.TryGetValue (PlayFabsControl.USER_CHEAT_KEY, out reward);
		m_Cheated = reward > 0;

		reward = 0;
		stats.TryGetValue (PlayFabsControl.REQUESTBACKUP_KEY, out reward);
		if (reward > 0) {
			LoadBackupDataFromServer ();
		}
	}

	void GetWeeklyReward( Dictionary<string, string> lstDictionary)
	{
		// GetUserData calls this only when the requested key came back, so RewardMessage is
		// present here.
		StartCoroutine (EventController.s_Instance.RewardNotice (lstDictionary[REWARDMESSAGE_KEY],m_Reward));
	}

	public void GetRedeemCodeReward(string mess,int m_Reward)
	{
		
        StartCoroutine(EventController.s_Instance.RewardNotice(mess, m_Reward));
    }



	/// <summary>
	/// The statistic is reset to 0 before the message is fetched so the next login doesn't deliver
	/// it again; the reset doesn't wait for a reply. The amount waits in m_Reward until
	/// GetWeeklyReward shows it.
	/// </summary>
	void WeeklyReward(int reward)
	{
		SubmitStatic (WEEKLYREWARD_KEY, 0);
		m_Reward = reward;
		List<string> lstKey = new List<string> ();
		lstKey.Add (REWARDMESSAGE_KEY);
		GetUserData (GetWeeklyReward,lstKey);

	}
	public bool isCheater()
	{
		return m_Cheated;
	}


	/// <summary>
	/// Requests the five score statistics; GotHighscoreData runs only if at least one of them
	/// exists on the server.
	/// </summary>
	public void GetUserStats()
	{
			List<string> lstKey = new List<string> ();
			lstKey.Add (HIGH_SCORE_DAILY_KEY);
			lstKey.Add (HIGH_SCORE_WEEKLY_KEY);
			lstKey.Add (HIGH_SCORE_KEY);
		    lstKey.Add (HIGH_SCORE_EVENT_KEY);
		    lstKey.Add (NETWORTH_KEY);

		GetPlayerStatistics (lstKey,GotHighscoreData);
	}


	/// <summary>
	/// Replaces the snapshot and copies the daily, weekly, event and net worth values into
	/// playerInfo, using 0 for any that are missing.
	/// </summary>
	void GotHighscoreData(Dictionary<string, int> stats)
	{
        playerStatics = new Dictionary<string, int>();
		foreach (KeyValuePair<string,int> stat in stats) 
		{
		    playerStatics.Add (stat.Key, stat.Value);
		}

		BattleManager.m_Instance.playerInfo.highScoreDaily = OverrideLocalData(HIGH_SCORE_DAILY_KEY);
        BattleManager.m_Instance.playerInfo.highScoreWeekly = OverrideLocalData(HIGH_SCORE_WEEKLY_KEY);
        BattleManager.m_Instance.playerInfo.highScoreEvent = OverrideLocalData(HIGH_SCORE_EVENT_KEY);
		BattleManager.m_Instance.playerInfo.networth=OverrideLocalData(NETWORTH_KEY);

		// These literal keys equal HIGH_SCORE_WEEKLY_KEY, HIGH_SCORE_DAILY_KEY and NETWORTH_KEY,
		// so they store the same values again; the event score is also stored under EventScore as
		// well as HalloweenEvent.
		Profile.Instance.SaveObscured ("HighscoreWeekly", BattleManager.m_Instance.playerInfo.highScoreWeekly);
		Profile.Instance.SaveObscured ("ScoreDaily", BattleManager.m_Instance.playerInfo.highScoreDaily);
		Profile.Instance.SaveObscured ("Networth", BattleManager.m_Instance.playerInfo.networth);
        Profile.Instance.SaveObscured("EventScore", BattleManager.m_Instance.playerInfo.highScoreEvent);
	}


	public void LoadBackupDataFromServer()
	{
		if (!PlayFabClientAPI.IsClientLoggedIn()) {
							return;
						}
		// Clears the RequestBackup statistic first so the next login doesn't restore again; if no
		// BackupData entry exists, the nodata callback shows an error.
		SubmitStatic (REQUESTBACKUP_KEY, 0);
		List<string> lstKey = new List<string> ();
		lstKey.Add (BACKUPDATA_KEY);
		GetUserData (SyncBackupData,lstKey,delegate
			{
				NotifyInfo.Instance.SetInfo ("Error : ", "You don't have backup on server", ".",true,true);
			});
	}

	/// <summary>
	/// Overwrites local name, experience, gems, coins, car upgrades and the no-ads flag with the
	/// backup. noAds can only switch ads off, never back on, and the current car is reset to index
	/// 0. The car data is saved before the car group is re-initialised, then the UI refresh events
	/// are posted.
	/// </summary>
	void SyncBackupData( Dictionary<string, string> lstDictionary)
	{
		if(!lstDictionary.ContainsKey(BACKUPDATA_KEY))
			return;
		m_UserBackupJson=JsonUtility.FromJson<UserBackupData>(lstDictionary[BACKUPDATA_KEY]);		
		currentPlayer.Name=m_UserBackupJson.name;
		Profile.Instance.Save (DISPLAY_NAME_KEY,m_UserBackupJson.name);
        BattleManager.Instance.playerInfo.experience = m_UserBackupJson.exp;
		BattleManager.Instance.playerInfo.gem=m_UserBackupJson.gem;
		BattleManager.Instance.playerInfo.coin=m_UserBackupJson.coin;
		if (m_UserBackupJson.noAds > 0) {
			Profile.Instance.SaveObscured("RemovedAds",1);
			Profile.Instance.IsRemoveAds=true;
		}
        CarModel.carUpgradeInfoJson = JsonUtility.FromJson<CarUpgradeInfoJson>(m_UserBackupJson.carData);
        CarModel.s_CurrentCarModel = 0;
		Profile.Instance.SaveCarUpgradeInfo();

		if ((bool)CarModelGroup.s_CurrentGroup)
			CarModelGroup.s_CurrentGroup.Init (true, true, false, false, true, false);
		Profile.Instance.SaveObscured("Coin",m_UserBackupJson.coin);
		Profile.Instance.SaveObscured("Gem",m_UserBackupJson.gem);
		Profile.Instance.SaveExperience(m_UserBackupJson.exp);
		ObserverFramework.EventDispatcherExtension.PostEvent(this, EventID.UpdateUIPlayerInfo);
		NotifyInfo.Instance.SetInfo ("Notice : ", "your data has been synced form server", ".",true,true);
		ObserverFramework.EventDispatcherExtension.PostEvent(this, EventID.UpdateHighscore);
	}


	/// <summary>
	/// param is not used; when the client isn't logged in, this starts a login instead of fetching
	/// statistics.
	/// </summary>
	public void SceneLoaded(bool param)
	{
		if (!PlayFabClientAPI.IsClientLoggedIn()) {
			Login ();
			return;
		}
		Debug.Log ("SceneLoaded");
		List<string> lstKey = new List<string> ();
		lstKey.Add (WEEKLYREWARD_KEY);
		lstKey.Add (PlayFabsControl.USER_CHEAT_KEY);
		lstKey.Add (PlayFabsControl.REQUESTBACKUP_KEY);
		GetPlayerStatistics (lstKey,GotWeeklyReward);
	}

	/// <summary>
	/// action runs only when at least one statistic comes back; on an empty result or an error
	/// nothing is called, so callers keep their earlier state.
	/// </summary>
	public void GetPlayerStatistics(List<string> key,Action<Dictionary<string, int>> action)
	{
		var request = new PlayFab.ClientModels.GetPlayerStatisticsRequest() {
			StatisticNames = key
		};
		PlayFabClientAPI.GetPlayerStatistics(request, (PlayFab.ClientModels.GetPlayerStatisticsResult result) => {


			if (result.Statistics == null || result.Statistics.Count == 0)
				Debug.Log ("No static user data available");
			else
			{
				Dictionary<string,int> lstDictionary=new Dictionary<string, int>();
				foreach (PlayFab.ClientModels.StatisticValue pair in result.Statistics)
				{
					lstDictionary.Add(pair.StatisticName,pair.Value);
				}
				if (action != null) {
					action (lstDictionary);
				}
			}
		}, (PlayFab.PlayFabError error) => {
			Debug.LogError("Got error getting user statistics");
		});
	}

	public void SetUserStats(List<StatisticUpdate> lstUserData,Action action)
	{
		if (!PlayFabClientAPI.IsClientLoggedIn()) {
			return;
		}
		var request = new UpdatePlayerStatisticsRequest {
			Statistics= lstUserData
		};
		PlayFabClientAPI.UpdatePlayerStatistics(request, (UpdatePlayerStatisticsResult result) => {
			if (action != null)
				action ();

		}, (PlayFabError error) => {
			Debug.LogError("Got error setting user statistics " + error.ErrorMessage);
		});
	}

	/// <summary>
	/// The PlayFabId parameter here is the friend's ID, and it shadows the title ID field.
	/// </summary>
	public void AddFriend(string PlayFabId,string Mess,Action done=null,Action goterror=null)
	{
		var request = new AddFriendRequest()
		{
			FriendPlayFabId=PlayFabId
		};
		PlayFabClientAPI.AddFriend(request, result => {
			Debug.Log("Successfully add friend "+PlayFabId);
			if(done!=null)
			done();
		},error => {
			Debug.Log("Cannot add friend "+PlayFabId);
			if(goterror!=null)
			goterror();
		});
	}

	public void GetFriendsList()
	{
		var request = new PlayFab.ClientModels.GetFriendsListRequest() { };
		PlayFabClientAPI.GetFriendsList(request, (PlayFab.ClientModels.GetFriendsListResult result) => {


			if (result.Friends == null || result.Friends.Count == 0)
				Debug.Log ("No friend available");
			else
			{
				foreach (PlayFab.ClientModels.FriendInfo friend in result.Friends)
				{
					Debug.Log("Friend "+friend.FriendPlayFabId);
				}
			}
		}, (PlayFab.PlayFabError error) => {
			Debug.LogError("Got error getting user friend");
		});
	}

	/// <summary>
	/// The local name and Profile change only after the server accepts the new name; the error
	/// callback leaves them unchanged.
	/// </summary>
	public void SetPlayerDisplayName(string name,Action done=null,Action goterror=null)
	{
		if (!PlayFabClientAPI.IsClientLoggedIn()) {
			return;
		}
		var request = new UpdateUserTitleDisplayNameRequest()
		{
			DisplayName=name
		};
		PlayFabClientAPI.UpdateUserTitleDisplayName(request, result => {
			Debug.Log("Successfully updated Player Display Name");
			currentPlayer.Name=name;
			Profile.Instance.Save(DISPLAY_NAME_KEY,name);
			if(done!=null)
			done();
		},error => {
			Debug.LogError("Cannot update Player Display Name");
			if(goterror!=null)
			goterror();
		});
	}

	public void SetUserData(Dictionary<string,string> lstUserData,Action done=null)
	{
		if (!PlayFabClientAPI.IsClientLoggedIn()) {
			return;
		}
		// Public permission lets other clients read these entries, as GetUserDataRoutine does for
		// car colour and avatar URL.
		var request = new UpdateUserDataRequest
		{
			Data=lstUserData,
			Permission=UserDataPermission.Public
		};
		PlayFabClientAPI.UpdateUserData(request, (UpdateUserDataResult result) => {
			Debug.Log("Successfully updated user data");
			if(done!=null)
			done();


		}, (PlayFabError error) => {
			Debug.Log("Got error setting user data");
		});
	}

	/// <summary>
	/// Second refresh pass: fills leaderboardAroundUser up to count slots and blanks the leftover
	/// slots with Score -1. It needs leaderboardAroundUser.Length &gt;= count, and it uses
	/// isUpdated[1] as the busy/done flag.
	/// </summary>
	public void GetLeaderboardAroundCurrentUser(PlayFabLeaderboard ld,string key,int count,int type=0)
	{
		ld.isUpdated [1] = false;
		ObserverFramework.EventDispatcherExtension.PostEvent(this, EventID.ServerLoading, type);
		var request = new GetLeaderboardAroundPlayerRequest {
			StatisticName = key,
			MaxResultsCount =count,
            ProfileConstraints = profileInfoSetting
		};
		PlayFabClientAPI.GetLeaderboardAroundPlayer (request, result => {


			if (result.Leaderboard == null || result.Leaderboard.Count == 0)
            {
				Debug.Log ("No leaderboard user data available");
				ld.realAmountLeaderboardAroundUser=0;
			}
			else
			{
				ld.realAmountLeaderboardAroundUser=result.Leaderboard.Count;
				ld.currentPlayer.leaderboardAroundUserID=-1;
                for (int i = 0; i < count; ++i)
                {
					if(i<result.Leaderboard.Count)
					{
						ld.leaderboardAroundUser[i].Name=result.Leaderboard[i].DisplayName;
						ld.leaderboardAroundUser[i].PlayfabID=result.Leaderboard[i].PlayFabId;
						ld.leaderboardAroundUser[i].Score=result.Leaderboard[i].StatValue;
						ld.leaderboardAroundUser[i].ID=result.Leaderboard[i].Position;
						if(result.Leaderboard[i].PlayFabId == CustomIDLogin)
						{						
							// Positions are zero-based and smaller means better. If the stored
							// rank was 12 and the new one is 9, the notice shows 10.
							if(ld.currentPlayer.ID>=0 && result.Leaderboard[i].Position<ld.currentPlayer.ID)
							{
								NotifyInfo.Instance.SetInfo("Congrats! You've reached to ", (result.Leaderboard[i].Position + 1).ToString(), ld.name+" ranking.",true,true);
							}
							ld.currentPlayer.ID=result.Leaderboard[i].Position;
							ld.currentPlayer.leaderboardAroundUserID=i;
							if(type==3 && ld.leaderboardAroundUser[i].Score!=0)
							{
								indexEventLeaderboard=result.Leaderboard[i].Position;
							}
						}
						else
						{
						// Other players are cached together with their profile avatar URL;
						// ActionGetDataWorldPlayers then skips the user-data avatar for them.
						AddUserToDict(result.Leaderboard[i].PlayFabId,result.Leaderboard[i].Profile.AvatarUrl);
						}
					}else
						{
						ld.leaderboardAroundUser[i].Name=string.Empty;
						ld.leaderboardAroundUser[i].PlayfabID=string.Empty;
						ld.leaderboardAroundUser[i].Score=-1;
						ld.leaderboardAroundUser[i].ID=0;
						}
				}
			}
			ld.isUpdated [1] = true;
			ObserverFramework.EventDispatcherExtension.PostEvent(this, EventID.ServerLoaded,type);

			// Set only after both passes succeed, so the freshness window starts when the
			// around-player data has arrived.
			ld.lastTimeUpdate = Time.time;
			
		}, error => {



			Debug.Log("Got error retrieving GetLeaderboardAroundCurrentUser data : " + error.ErrorMessage);
			ObserverFramework.EventDispatcherExtension.PostEvent(this, EventID.ServerError,type);

		});
	}

	/// <summary>
	/// Each ID is fetched once: the first sighting adds a placeholder and later calls return at
	/// once. With the HttpWebRequest transport the user data loads through CielaSpike's
	/// StartCoroutineAsync, otherwise through a UniRx micro-coroutine.
	/// </summary>
	void AddUserToDict(string id,string avatarUrl="")
	{
		if (worldPlayers.ContainsKey (id))
			return;
		PlayFabUserData fu = new PlayFabUserData (string.Empty, string.Empty, -1, 0, null);
		worldPlayers.Add (id, fu);
		if (!string.IsNullOrEmpty (avatarUrl)) {
			worldPlayers [id].avatarUrl = avatarUrl;
			MainThreadDispatcher.StartUpdateMicroCoroutine (DownloadImageFromUrl (avatarUrl,id));
		}
		if (PlayFabSettings.RequestType == WebRequestType.HttpWebRequest) {
			this.StartCoroutineAsync (GetUserDataRoutine( ActionGetDataWorldPlayers, id));
		} else {
			MainThreadDispatcher.StartUpdateMicroCoroutine ( GetUserDataRoutine( ActionGetDataWorldPlayers, id));
		}
	}



	/// <summary>
	/// First refresh pass, using isUpdated[0]. Callers pass startPos 0, so slot i holds the i-th
	/// returned entry. leaderboardID stays -1 unless the player is in this range.
	/// </summary>
	public void  GetLeaderBoardData(PlayFabLeaderboard ld,string key,int startPos, int count,int type=0)
	{
		ld.isUpdated [0] = false;
		ObserverFramework.EventDispatcherExtension.PostEvent(this, EventID.ServerLoading,type);
		var request = new GetLeaderboardRequest {
			StatisticName = key,
			StartPosition=startPos,
			MaxResultsCount =count,
            ProfileConstraints = profileInfoSetting,
        };
		PlayFabClientAPI.GetLeaderboard (request, result => {


			if (result.Leaderboard == null || result.Leaderboard.Count == 0)
            {
				Debug.Log ("No leaderboard data available "+type);
				ld.realAmountLeaderboard=0;
			}
			else
			{				
				ld.realAmountLeaderboard=result.Leaderboard.Count;
				ld.currentPlayer.leaderboardID=-1;
				for (int i = startPos; i < startPos+count; ++i)
                {
					if(i<result.Leaderboard.Count)
					{
						ld.leaderboard[i].Name=result.Leaderboard[i].DisplayName;
						ld.leaderboard[i].PlayfabID=result.Leaderboard[i].PlayFabId;
						ld.leaderboard[i].Score=result.Leaderboard[i].StatValue;
						ld.leaderboard[i].ID=result.Leaderboard[i].Position;
						if(result.Leaderboard[i].PlayFabId == CustomIDLogin)
						{
							ld.currentPlayer.ID=result.Leaderboard[i].Position;
							ld.currentPlayer.leaderboardID=i;
						}
						else
						{
						AddUserToDict(result.Leaderboard[i].PlayFabId);
						}
					}else
						{
						ld.leaderboard[i].Name=string.Empty;
						ld.leaderboard[i].PlayfabID=string.Empty;
						ld.leaderboard[i].Score=-1;
						ld.leaderboard[i].ID=0;
						}
				}					
			}

			ld.isUpdated [0] = true;
			ObserverFramework.EventDispatcherExtension.PostEvent(this, EventID.ServerLoaded,type);

			// Chains to the around-player pass, so one refresh posts ServerLoaded twice, once per
			// pass, and an error in either pass posts ServerError.
			GetLeaderboardAroundCurrentUser (ld, key, LEADERBOARD_AROUND_NUM,type);
		}, error => {

			Debug.Log("Got error retrieving leaderboard data : " + error.ErrorMessage);
			ObserverFramework.EventDispatcherExtension.PostEvent(this, EventID.ServerError,type);

		});
	}



	/// <summary>
	/// Null Keys asks for every publisher data key; action runs only when data exists and is not
	/// null-checked.
	/// </summary>
	public void GetUserPublisherData(Action<Dictionary<string, string>> action)
	{
		
		var request = new GetUserDataRequest() {
			PlayFabId=CustomIDLogin,
			Keys = null
		};
		PlayFabClientAPI.GetUserPublisherData(request, (GetUserDataResult result) => {


			if (result.Data == null || result.Data.Count == 0)
				Debug.Log ("No user data available");
			else
			{
				Dictionary<string,string> lstDictionary=new Dictionary<string, string>();
				foreach (KeyValuePair<string,UserDataRecord> pair in result.Data)
				{
					lstDictionary.Add(pair.Key,pair.Value.Value);
				}
				action(lstDictionary);
			}
		}, (PlayFabError error) => {
			Debug.Log("Got error retrieving user data : " + error.ErrorMessage);
		});
	}

	/// <summary>
	/// nodata runs only on an empty result; a request error is only logged and calls neither
	/// callback.
	/// </summary>
	public void GetUserData(Action<Dictionary<string, string>> action, List<string> keys,Action nodata=null)
	{
		
		var request = new GetUserDataRequest() {
			PlayFabId=CustomIDLogin,
			Keys = keys 
		};
		PlayFabClientAPI.GetUserData(request, (GetUserDataResult result) => {


			if (result.Data == null || result.Data.Count == 0)
            {
                Debug.Log ("No user data available");
				if(nodata!=null)
					nodata();
			}
			else
			{
				Dictionary<string,string> lstDictionary=new Dictionary<string, string>();
				foreach (KeyValuePair<string,UserDataRecord> pair in result.Data)
				{
					lstDictionary.Add(pair.Key,pair.Value.Value);
				}
				action(lstDictionary);
			}
		}, (PlayFabError error) => {
			Debug.LogError("Got error retrieving user data:");
		});
	}

	/// <summary>
	/// Unlike ClientGetTitleData, action runs only when title data is non-empty.
	/// </summary>
	public void GetTitleData(Action<Dictionary<string, string>> action)
	{

		var request = new GetTitleDataRequest() {
			Keys = null
		};
		PlayFabClientAPI.GetTitleData(request, (GetTitleDataResult result) => {


			if (result.Data == null || result.Data.Count == 0)
			{
			}
			else
			{
				Dictionary<string,string> lstDictionary=new Dictionary<string, string>();
				foreach (KeyValuePair<string,string> pair in result.Data)
				{
					lstDictionary.Add(pair.Key,pair.Value);
				}
				action(lstDictionary);
			}
		}, (PlayFabError error) => {
			Debug.LogError("Got error retrieving user data : " + error.ErrorMessage);
		});
	}


	/// <summary>
	/// Polls once per frame until the request ends. On success the bytes are written to saveToPath
	/// before action runs, and www is disposed only after that; on failure nothing is written and
	/// action isn't called.
	/// </summary>
	IEnumerator DownloadFileFromUrl (string url, string saveToPath,Action<WWW> action=null)
	{
		WWW www = new WWW (url);
		do {
			yield return null;
		} while(!www.isDone);
        if (www.error == null)
        {
            System.IO.File.WriteAllBytes(saveToPath, www.bytes);
            if (action != null)
            {
                action(www);
            }
        }
		www.Dispose ();
		www = null;

	}
	/// <summary>
	/// worldPlayers[PlayfabID] must already exist; AddUserToDict adds the entry before starting
	/// this.
	/// </summary>
	IEnumerator DownloadImageFromUrl (string url,string PlayfabID)
	{
		WWW www = new WWW (url);
		do {
			yield return null;
		} while(!www.isDone);
		if (www.error == null) {
			worldPlayers [PlayfabID].Avatar = www.texture;
		}
		www.Dispose ();
		www = null;

	}

	/// <summary>
	/// Stores the player's car colour, then stops if an avatar URL is already known. Otherwise it
	/// downloads from the AvatarURL user-data entry or, failing that, rebuilds an avatar from up to
	/// four base64 chunks. The chunks are joined, decoded, LZMA-decompressed and loaded as a raw
	/// 32x32 RGB24 texture.
	/// </summary>
	void ActionGetDataWorldPlayers(string PlayfabID,Dictionary<string, string> dic)
	{
		foreach (KeyValuePair<string,string> pair in dic) {
			if (pair.Key == CURRENT_CAR_COLOR_KEY)
				worldPlayers [PlayfabID].currentCar = int.Parse(pair.Value);
			
		}

		if (!string.IsNullOrEmpty (worldPlayers [PlayfabID].avatarUrl))
			return;
		if (dic.ContainsKey (AVATAR_URL_KEY)) {
			MainThreadDispatcher.StartUpdateMicroCoroutine (DownloadImageFromUrl( dic [AVATAR_URL_KEY],PlayfabID));
		} else if (dic.ContainsKey (AVATAR_KEY + "0")) {
			
			string text = string.Empty;
			for (int i = 0; i < MAX_AVATAR_CHUNK; ++i) {
				string tex;
				// A missing chunk leaves tex null, and appending null adds nothing to the string.
				dic.TryGetValue (AVATAR_KEY + i.ToString (), out tex);
				text += tex;
			}
			byte[] by = Convert.FromBase64String (text);

			byte[] st2 = LZMAtools.DecompressLZMAByteArrayToByteArray (by);
			Texture2D texture = new Texture2D (AVATAR_W, AVATAR_H, TextureFormat.RGB24, false);
			texture.LoadRawTextureData (st2);
			texture.Apply ();
			worldPlayers [PlayfabID].Avatar = texture;
		}
		
	}


	/// <summary>
	/// Requests every user data key of the given player and passes the player's ID back with the
	/// data, so one callback can serve many players.
	/// </summary>
	public void GetUserData(Action<string, Dictionary<string, string>> action, string CustomID, List<string> Key=null)
	{

		var request = new GetUserDataRequest() {
			PlayFabId=CustomID,
			Keys = null
		};
		PlayFabClientAPI.GetUserData(request, (GetUserDataResult result) => {


			if (result.Data == null || result.Data.Count == 0)
			{
			}
			else
			{
				Dictionary<string,string> lstDictionary=new Dictionary<string, string>();
				foreach (KeyValuePair<string,UserDataRecord> pair in result.Data)
				{
					lstDictionary.Add(pair.Key,pair.Value.Value);
				}
				action(CustomID,lstDictionary);
			}
		}, (PlayFabError error) => {
			Debug.Log("Cannot get user data.");
		});
	}
	/// <summary>
	/// Waits until no other user-data request is in flight, so twenty new leaderboard players are
	/// fetched one after another instead of all at once. Both callbacks clear the flag; without
	/// that, every later routine would wait forever.
	/// </summary>
	IEnumerator GetUserDataRoutine( Action<string, Dictionary<string, string>> action, string CustomID, List<string> Key=null)
	{

		while (m_IsLoadingUserData)
			yield return null;
		
		m_IsLoadingUserData = true;

		var request = new GetUserDataRequest() {
			PlayFabId=CustomID,
			Keys = Key 
		};
		PlayFabClientAPI.GetUserData(request, (GetUserDataResult result) => {
			m_IsLoadingUserData = false;

			if (result.Data == null || result.Data.Count == 0)
			{
			}
			else
			{
				Dictionary<string,string> lstDictionary=new Dictionary<string, string>();
				foreach (KeyValuePair<string,UserDataRecord> pair in result.Data)
				{
					lstDictionary.Add(pair.Key,pair.Value.Value);
				}
				action(CustomID,lstDictionary);
			}
		}, (PlayFabError error) => {
			m_IsLoadingUserData = false;
		});
	}


	/// <summary>
	/// Calls action with whatever came back, including an empty dictionary.
	/// </summary>
	public void ClientGetTitleData(Action<Dictionary<string, string>> action)
	{
		var request = new GetTitleDataRequest { };

		PlayFabClientAPI.GetTitleData(request, (GetTitleDataResult result) => {
			Dictionary<string,string> lstDictionary=new Dictionary<string, string>();
			foreach(KeyValuePair<string,string> pair in result.Data)
			{
				lstDictionary.Add(pair.Key,pair.Value);
			}
			action(lstDictionary);
		}, (PlayFabError error) => {
			Debug.Log("Got error getting titleData:");
		});
	}


	/// <summary>
	/// Splits into pieces of at most length characters, with a positive length. "abcdefg" with
	/// length 3 gives count (7+2)/3 = 3 and pieces "abc", "def" and "g", because the remaining
	/// length is 7, 4 and then 1. An empty string gives an empty array.
	/// </summary>
	public static string[] SplitByLength(string value, int length)
	{
		int valueLength = value.Length;
		int count = (valueLength + length - 1) / length;
		string[] result = new string[count];
		for (int i = 0; i < count; ++i)
		{
			result[i] = value.Substring(i * length, Mathf.Min(length, valueLength));
			valueLength -= length;
		}
		return result;
	}
	
	/// <summary>
	/// Copies the pixels into RGB24, which drops alpha, then scales the copy to 128x128 if needed.
	/// The PNG is saved locally and becomes the current avatar before the upload starts. After a
	/// successful upload the returned link is stored as user data, as the account avatar URL and in
	/// PlayerPrefs. A failed upload keeps the new local avatar but leaves the server URLs
	/// unchanged.
	/// </summary>
	IEnumerator SetAvatar(Texture2D source)
	{
		Color32[] pix = source.GetPixels32();
		Texture2D avatarTexture = new Texture2D(source.width, source.height,TextureFormat.RGB24,false);
		avatarTexture.SetPixels32(pix);
		avatarTexture.Apply();

		if (avatarTexture.width!=AVATAR_NEW_W || avatarTexture.height!=AVATAR_NEW_H)
		{
			TextureScale.Bilinear(avatarTexture, AVATAR_NEW_W, AVATAR_NEW_H);
		}

		var bytes=avatarTexture.EncodeToPNG();

		System.IO.File.WriteAllBytes (avatarImageFile, bytes);

		currentPlayer.Avatar = avatarTexture;
		string clientID="YOUR_IMGUR_CLIENT_ID";
		WWWForm form = new WWWForm ();
		form.headers.Add("Authorization","Client-ID "+clientID);
		form.AddField ("type", "base64");
		// The image endpoint takes the PNG as a base64 form field, with the client ID sent in the
		// Authorization header.
		form.AddField ("image", System.Convert.ToBase64String (bytes));
		var request = UnityEngine.Networking.UnityWebRequest.Post ("https://api.imgur.com/3/image.json", form);
		request.SetRequestHeader ("Authorization", "Client-ID " + clientID);
		yield return request.Send ();
		if(request.isError) {
			Debug.Log(request.error);
			NotifyInfo.Instance.SetInfo ("Error! Cannot upload", "avatar", ".",true,true);

		}
		else {
			Debug.Log ("Upload complete!");
			string req = request.downloadHandler.text;

			imgurJson = JsonUtility.FromJson<ImgurResponseJson> (req);
			Debug.Log ("Uploaded : " + imgurJson.data.link);

			Dictionary<string, string> lstUrl = new Dictionary<string, string> ();
			lstUrl.Add (AVATAR_URL_KEY, imgurJson.data.link);
			SetUserData (lstUrl,delegate {
				PlayerPrefs.SetString ("currentavartarurl",imgurJson.data.link);
			});
			currentPlayer.avatarUrl = imgurJson.data.link;
			UpdateAvatarUrl(imgurJson.data.link);

            PlayerPrefs.SetString("currentavartarurl", imgurJson.data.link);

			NotifyInfo.Instance.SetInfo ("Successfully updated", "avatar", ".",true,true);
		}
	}

	public void SetUserAvatar(Texture2D avatarTexture,bool overwrite=true)
	{
		
		// With overwrite false this only sets an avatar when no local avatar file exists yet.
		if (!overwrite && System.IO.File.Exists (avatarImageFile)) {
			Debug.Log ("Set first time avatar");
			return;
		}
		StartCoroutine (SetAvatar (avatarTexture));
	}

	void GetFileTest(string url)
	{
		Debug.Log ("GetFileTest "+url);
	}

	/// <summary>
	/// Sets the account avatar URL that the login callback checks before copying one from user
	/// data.
	/// </summary>
	public void UpdateAvatarUrl(string url,Action<string> action=null)
	{
		var request = new UpdateAvatarUrlRequest
		{
			ImageUrl = url
		};
		PlayFabClientAPI.UpdateAvatarUrl(request, (EmptyResult result) => {
			if(action!=null)
			action(url);
		}, (PlayFabError error) => {
			Debug.Log("Got error updating avatar url");
		});
	}

	/// <summary>
	/// action is called without a null check, and only on success.
	/// </summary>
	public void GetContentDownloadUrl(string path, Action<string> action=null)
	{
		var request = new PlayFab.ClientModels.GetContentDownloadUrlRequest
		{
			Key = path,
		};
		PlayFabClientAPI.GetContentDownloadUrl(request, (PlayFab.ClientModels.GetContentDownloadUrlResult result) => {
			string CDNurl=result.URL;
			action(CDNurl);
		}, (PlayFab.PlayFabError error) => {
			Debug.Log("Got error getting content url");
		});
	}

	/// <summary>
	/// Buys the fixed Kill item for price 0 in the TK currency and logs each item instance
	/// returned.
	/// </summary>
	public void PurchaseItem()
	{
		var request = new PurchaseItemRequest
		{
			ItemId = "Kill",
			VirtualCurrency = "TK",
			Price = 0
		};


        PlayFabClientAPI.PurchaseItem(request, result => {
            if (result.Items == null || result.Items.Count == 0)
            {
            }
            else
            {
                foreach (ItemInstance item in result.Items)
                {
                    Debug.Log("PurchaseItem : " + item.ItemInstanceId);
                }
            }
            Debug.Log("PurchaseItem");

        }, (PlayFabError error) => {
            Debug.Log("Got error PurchaseItem : " + error.ErrorMessage);
        });

	}

    /// <summary>
    /// Opens a trade that only playerID may accept, asking for one catalog item.
    /// </summary>
    public void OpenTrade(string itemID,string playerID)
	{
		List<string> lstPlayerId = new List<string> ();
		lstPlayerId.Add (playerID);

		List<string> lstCatalogItemIds=new List<string>();
		lstCatalogItemIds.Add (itemID);
		
		var request = new OpenTradeRequest
		{
			AllowedPlayerIds = lstPlayerId,
			RequestedCatalogItemIds = lstCatalogItemIds
		};
		PlayFabClientAPI.OpenTrade(request, result => {
			if (result.Trade == null) {

			} else {
				Debug.Log ("OpenTrade");
			}
			
		}, error => {
			Debug.Log("Got error OpenTrade : " + error.ErrorMessage);
		});
	}

	/// <summary>
	/// ForceLink lets PlayFab link the Facebook account even when it is already linked to another
	/// player.
	/// </summary>
	public void LinkFacebookAccount(string token)
	{
		var request = new LinkFacebookAccountRequest
		{
			AccessToken=token,
			ForceLink=true
		};
		PlayFabClientAPI.LinkFacebookAccount(request, result => {
		}, error => {
			Debug.Log("Got error LinkFacebookAccount : " + error.ErrorMessage);
		});
	}

	/// <summary>
	/// Only logs the accepting player of each opened trade.
	/// </summary>
	public void GetPlayerTrades()
	{
		var request = new GetPlayerTradesRequest
		{

		};
		PlayFabClientAPI.GetPlayerTrades(request, result => {
			if (result.OpenedTrades == null || result.OpenedTrades.Count == 0) {

			} else {
				Debug.Log ("GetPlayerTrades");
				foreach (var trade in result.OpenedTrades)
				{
					Debug.Log ("OpenedTrades : "+trade.AcceptedPlayerId);
				}
			}
		}, error => {
			Debug.Log("Got error GetPlayerTrades : " + error.ErrorMessage);
		});
	}

/// <summary>
/// SSL
/// </summary>
	bool OnRemoteCertificateValidationCallback(System.Object sender ,System.Security.Cryptography.X509Certificates.X509Certificate certificate ,System.Security.Cryptography.X509Certificates.X509Chain chain ,System.Net.Security.SslPolicyErrors sslPolicyErrors)
	{
		// Accepts a certificate only when the platform reported no SSL policy errors for it.
		Debug.Log ("OnRemoteCertificateValidationCallback");
		return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
	}


    public void SetXmasReward2017(int value)
    {
		// The local value changes at once, while SetUserData skips the server write silently when
		// the client is not logged in.
		EventController.s_Instance.rewardXmas2017 = value;
		var updates = new Dictionary<string, string>();
		updates.Add (EVENT_XMAS2017_REWARD, value.ToString ());
		SetUserData(updates);
    }
}

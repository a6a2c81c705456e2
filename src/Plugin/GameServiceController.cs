/*
 * Coordinates platform sign-in and reporting as a scene-persistent singleton. Start waits until
 * the end of the first frame, then configures Google Play Games and logs in. GooglePlayServices
 * answers by calling LoginSuccess or LoginFail back on this object, which record the user or post
 * a failure event. Score, leaderboard and achievement requests are forwarded to googlePlayService.
 */
using ObserverFramework;
using UnityEngine;

namespace Plugin
{
    public class GameServiceController : MonoBehaviour
    {
        public GameCenter gameCenter;
        public GooglePlayServices googlePlayService;

        /// <summary>
        /// Lazy lookup for callers that run before Awake. It finds the component in the scene and
        /// marks it persistent, or returns null when none exists.
        /// </summary>
        public static GameServiceController instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<GameServiceController>();



                    if (_instance == null)
                    {
                        return null;
                    }

                    DontDestroyOnLoad(_instance.gameObject);
                }

                return _instance;
            }
        }
         
        private static GameServiceController _instance;
        public bool isLogin;
        public string IDUserLocal = string.Empty;
        public string NameUserLocal = string.Empty;
        public int ScoreUserLocal;
        // instance
        void Awake()
        {
            // If the getter already found this object, _instance equals this and neither branch
            // runs.
            if (_instance == null)
            {
                _instance = this;
                DontDestroyOnLoad(this);
            }
            else if (this != _instance)
            {
                Destroy(gameObject);
            }
        }
        System.Collections.IEnumerator Start()
        {
            yield return new WaitForEndOfFrame();

            // Must run before Login, because authentication goes through
            // PlayGamesPlatform.Instance, which SettingConfig initializes and activates.
            googlePlayService.SettingConfig();
            Login();

        }
        #region Basic
        public void Login()
        {
            googlePlayService.AuthenticateLogin();

        }

        public void LoginSuccess()
        {
            isLogin = true;
            // Reads the signed-in email via GooglePlayServices and overwrites any values
            // GameCenter.LoginStatus set.
            IDUserLocal = googlePlayService.GetUserID();
            NameUserLocal = UnityEngine.Social.localUser.userName;

        }

        public void LoginFail()
        {
            EventDispatcherExtension.PostEvent(this, EventID.LeaderBoardLoaderFailed);

        }
        #endregion

        public void ReportLeaderboardScore(long score)
        {
            // Only exceptions thrown during the call reach this catch, as text for LogCrashString.
            // A failure reported later through the score callback does not.
            try
            {
                googlePlayService.ReportScore(score, googlePlayService.leaderboardID);
            }
            catch (System.Exception ex)
            {
                GoogleAnalyticsControl.instance.LogCrashString(ex.ToString(), false);
            }
        }

        public void ShowLeaderboard()
        {
            try
            {
                googlePlayService.ShowLeaderboardWithID(googlePlayService.leaderboardID);
            }
            catch (System.Exception ex)
            {
                GoogleAnalyticsControl.instance.LogCrashString(ex.ToString(), false);
            }
        }

        public void ReportAchievement(string IDAchievement, double PercentCompleted)
        {
            UnityEngine.Debug.Log("report achievement");
            googlePlayService.ReportAchievement(IDAchievement, PercentCompleted);
        }

        public void ShowAchievement()
        {
            googlePlayService.ShowAchievements();
        }

        public void ResetAchievement()
        {
        }


    }
}

/*
 * Wraps the Google Play Games plugin. SettingConfig builds a client configuration that requests
 * the player's email, then initializes and activates PlayGamesPlatform, which makes it the target
 * of Unity's Social calls below. AuthenticateLogin signs in, and LoginStatus reports the outcome
 * to GameServiceController.instance.
 */
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace Plugin
{
    public class GooglePlayServices : MonoBehaviour
    {
        public string leaderboardID = "YOUR_LEADERBOARD_ID";
        public void SettingConfig()
        {
            // Requesting email here is what lets GetUserEmail return the player's address after
            // sign-in.
            PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().RequestEmail()
                .Build();

            PlayGamesPlatform.InitializeInstance(config);
            // Activate makes Play Games the active Social platform, so Social.ShowLeaderboardUI,
            // ReportProgress and ReportScore in this class route to it.
            PlayGamesPlatform.Activate();
        }
        public void AuthenticateLogin()
        {
            PlayGamesPlatform.Instance.Authenticate(LoginStatus);

        }

        public void LoginStatus(bool status)
        {
            if (status)
            {
                Debug.Log("Login success");
                PlayGamesPlatform.Instance.LoadAchievements(ProcessLoadedAchievements);
                // Applies the same configuration again after sign-in. The achievement load has
                // started by then, and the controller has not yet been told.
                SettingConfig();
                // LoginSuccess calls GetUserID back on this object, so the email is read at this
                // point.
                GameServiceController.instance.LoginSuccess();

            }
            else
            {
                Debug.Log("Login failed");
                GameServiceController.instance.LoginFail();
            }
        }

        public string GetUserID()
        {
          // The controller stores this email as IDUserLocal.
          return PlayGamesPlatform.Instance.GetUserEmail();
        }

        /// <summary>
        ///  open bảng xếp hạng
        /// </summary>
        public void ShowLeaderboard()
        {
            Social.ShowLeaderboardUI();
        }

        public void ShowLeaderboardWithID(string id)
        {
            // Opens one leaderboard by id directly, unlike ShowLeaderboard, which opens the
            // general leaderboard screen.
            PlayGamesPlatform.Instance.ShowLeaderboardUI(id);
        }

        /// <summary>
        /// Mở achievement
        /// </summary>
        public void ShowAchievements()
        {
            Social.ShowAchievementsUI();
        }

        /// <summary>
        /// report achievements
        /// </summary>
        /// <param name="achievementId"></param>
        /// <param name="progress"></param>
        public void ReportAchievement(string achievementId, double progress)
        {
            // Social.ReportProgress takes a percentage; with Play Games active, 100 unlocks a
            // standard achievement.
            Social.ReportProgress(achievementId, progress, result =>
            {
                Debug.Log(result ? "Successfully reported achievement " + achievementId : "Failed to report achievement " + achievementId);
            });
        }

        public void IncrementingReportAchievement(string achievementId, double progress)
        {

            // Each call adds the given number of steps to an incremental achievement.
            PlayGamesPlatform.Instance.IncrementAchievement(achievementId, (int)progress, success =>
            {

            });
        }
        /// <summary>
        ///  rep score
        /// </summary>
        /// <param name="score"></param>
        /// <param name="leaderboardID"></param>
        public void ReportScore(long score, string leaderboardID)
        {
            // Posts to the leaderboardID parameter, which hides the field. The outcome is only
            // logged, as an error on failure.
            Social.ReportScore(score, leaderboardID, success =>
            {
                if (success)
                {
                    Debug.Log("report score success");
                }
                else
                {
                    Debug.LogError("report score fail");
                }
            });
        }

        /// <summary>
        /// process load Achivement
        /// </summary>
        /// <param name="achievements"></param>
        void ProcessLoadedAchievements(IAchievement[] achievements)
        {
            // Only logs how many achievements arrived; nothing is kept.
            if (achievements.Length == 0)
            {
                Debug.Log("Error: no achievements found");
            }
            else
            {
                Debug.Log("Got " + achievements.Length + " achievements");
            }
        }
    }
}

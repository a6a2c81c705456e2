/*
 * Wraps Unity's Social API with Game Center in mind: login, leaderboard and achievement screens,
 * progress and score reports, and a leaderboard score load. Authentication is asynchronous.
 * LoginStatus receives its result and passes it to GameServiceController.instance, through
 * LoginSuccess after copying the local user's ID and name, or through LoginFail.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;

namespace Plugin
{
    public class GameCenter : MonoBehaviour
    {
        //bàn thành tích
        private static ILeaderboard m_Leaderboard;
        public string leaderboardName = "leaderboard01";
        public string leaderboardID = "com.company.game.leaderboardid";
        #region GameCenter Function

        /// <summary>
        /// game center login
        /// </summary>
        public void AuthenticateLogin()
        {
          
            // Returns at once; LoginStatus is called later with the outcome.
            Social.localUser.Authenticate(LoginStatus);

        }

        public void ShowLeaderboard()
        {
            Social.ShowLeaderboardUI();
         }

        public void ShowAchievements()
        {
         
            Social.ShowAchievementsUI();
        }
      

        public void ResetAllAchievements()
        {
            // Game Center-specific call; its result is only written to the log.
            UnityEngine.SocialPlatforms.GameCenter.GameCenterPlatform.ResetAllAchievements(
                (bool resetResult) =>
                {
                    Debug.Log(resetResult ? "Achievements have been Reset" : "Achievement reset failure.");
                }
            );
        }

        public string GetUserID()
        {
            // Returns an empty string on every call; on success, LoginStatus takes the ID from
            // Social.localUser.id instead.
            return string.Empty;
        }

        public void LoginStatus(bool success)
        {
            if (success)
            {
                // Achievements load in the background, and the controller fields below are set
                // without waiting for that load.
                Social.LoadAchievements(ProcessLoadedAchievements);
                 // GameServiceController.LoginSuccess, called right after, sets IDUserLocal again
                 // from googlePlayService.GetUserID() and NameUserLocal from
                 // Social.localUser.userName. The ID written here does not outlast that call.
                 GameServiceController.instance.IDUserLocal = Social.localUser.id;
                GameServiceController.instance.NameUserLocal = Social.localUser.userName ;
                GameServiceController.instance.LoginSuccess();
            }
            else
            {
                Debug.Log("Failed to authenticate with Game Center.");
                // The controller turns this into a LeaderBoardLoaderFailed event for listeners.
                GameServiceController.instance.LoginFail();
            }
        }
        private void ProcessLoadedAchievements(IAchievement[] achievements)
        {
            if (achievements.Length == 0)
            {
                Debug.Log("Error: no achievements found");
            }
            else
            {
                Debug.Log("Got " + achievements.Length + " achievements");
                for (int i = 0; i < achievements.Length; i++)
                {
                 }
            }
        }

        public void ReportAchievement(string achievementId, double progress)
        {
            Social.ReportProgress(achievementId, progress, result =>
            {
                Debug.Log(result ? "Successfully reported achievement " + achievementId : "Failed to report achievement " + achievementId);
            });
        }

       


        /// <summary>
        /// The leaderboardID parameter hides the field of the same name, so the score goes to the
        /// board the caller passes in.
        /// </summary>
        public void ReportScore(long score, string leaderboardID)
        {
            Debug.Log("Reporting score " + score + " on leaderboard " + leaderboardID);
            Social.ReportScore(score, leaderboardID, success =>
            {
                Debug.Log(success ? "Reported score to leaderboard successfully" : "Failed to report score");
            });
        }

        /// <summary>
        /// Uses the field leaderboardID, not a parameter. The scores arrive asynchronously, and
        /// DidLoadLeaderboard logs them from the shared m_Leaderboard.
        /// </summary>
        void DoLeaderboard()
        {
            m_Leaderboard = Social.CreateLeaderboard();
            m_Leaderboard.id = leaderboardID;
            m_Leaderboard.LoadScores(
             (bool result) =>
             {
                 DidLoadLeaderboard(result);
             });
        }

        // Handle loaded leaderboard
        void DidLoadLeaderboard(bool result)
        {
            Debug.Log("Received " + m_Leaderboard.scores.Length + " scores");
            foreach (IScore score in m_Leaderboard.scores)
                Debug.Log(score);
        }
        #endregion
    }
}

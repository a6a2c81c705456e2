/*
 * Shows one leaderboard rival the player is chasing and spawns that rival's car when the player
 * gets close. Init stores the leaderboard and calls SetUserCar, which fills score, rank, car
 * colour, avatar and name from one leaderboard entry and arms the check flag. Each frame,
 * CheckScore fires once, while playing, when the player's total comes within 180 points of the
 * rival's score. InitNextEnemy then moves on to a higher-scoring entry or hides this object.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class EnemyUserManager : MonoBehaviour {
    public GameObject enemyUserWarning;
	public GameObject userCar;
	public long enemyScore;
	public Text txtScoreUserNext;
	public Text txtNameUser;
	public Text txtScoreUser;
	public RawImage enemyAvatar;
	public Texture2D defaultAvatar;
	public int enemyRank;
	public int enemyCarColor;
    PlayFabLeaderboard m_WeeklyLeaderboard;
	private int m_CurrentEnemyPos;
    bool check;
    int index;
    void OnEnable () {
        enemyUserWarning.SetActive(false);
        check = false;
    }
    void SetUserCar(int pos)
    {
		enemyScore = m_WeeklyLeaderboard.leaderboardAroundUser[pos].Score;
		// Rank is the entry's ID plus one, so ID 0 shows rank 1.
		enemyRank = m_WeeklyLeaderboard.leaderboardAroundUser[pos].ID + 1;
		// Colour 1 stays when the player's ID is missing from worldPlayers; the avatar then keeps
		// its previous texture.
		enemyCarColor = 1;
		string key = m_WeeklyLeaderboard.leaderboardAroundUser[pos].PlayfabID;
		if (PlayFabsControl.s_Instance.worldPlayers.ContainsKey(key))
		{
			enemyCarColor = PlayFabsControl.s_Instance.worldPlayers[key].currentCar;
			if (PlayFabsControl.s_Instance.worldPlayers[key].Avatar != null)
			{
				enemyAvatar.texture = PlayFabsControl.s_Instance.worldPlayers[key].Avatar;
			}
			else
			{
				enemyAvatar.texture = defaultAvatar;
			}
		}
		txtNameUser.text = m_WeeklyLeaderboard.leaderboardAroundUser[pos].Name;
		m_CurrentEnemyPos = pos;
		txtScoreUser.text = enemyScore.ToString ();
		txtScoreUserNext.text = enemyScore.ToString();
        check = true;
    }
    public void Init(PlayFabLeaderboard ld, int pos)
    {
        this.m_WeeklyLeaderboard = ld;
        SetUserCar(pos);
    }
    public void InitNextEnemy()
    {
        // Scans from the entry before the current one toward index 0 and takes the first whose
        // score is more than 180 above the player's total; with a total of 1000 that needs 1181 or
        // more.
        for (int pos = m_CurrentEnemyPos - 1; pos >= 0; pos--)
        {
            if (m_WeeklyLeaderboard.leaderboardAroundUser[pos].Score - 180 > GameHud.Instance.totalscore)
            {
                SetUserCar(pos);
                return;
            }
        }
        gameObject.SetActive(false);
    }
    // Update is called once per frame
    void Update () {
        CheckScore();
    }
    void CheckScore()
    {
        // Cleared after spawning, so each SetUserCar triggers at most one spawn.
        if (!check ) return;
        if (!PlayerController.Instance.IsPlay)
            return;
        // Fires 180 points early: with an enemyScore of 2000 it triggers at a total of 1820.
        if (GameHud.Instance.totalscore >= enemyScore -180 && userCar != null)
        {
            enemyUserWarning.SetActive(true);
            check = false;
            // The integer Range excludes its maximum, giving lanes 0 to 4; the rival car and
            // deleteCar share the lane.
            int linerR = UnityEngine.Random.Range(0, 5);
            Vector3 pos = EnemyGenerator.Instance.GetPosRandomInit(linerR);
            userCar.transform.position = new Vector3(pos.x,pos.y -0.6f,pos.z);
            userCar.SetActive(true);
            EnemyGenerator.Instance.deleteCar.transform.position = EnemyGenerator.Instance.GetPosRandomInit(linerR);
            EnemyGenerator.Instance.deleteCar.SetActive(true);
        }
    }
}

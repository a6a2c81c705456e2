/*
 * Runs a shared online boss fight stored in a Firebase Realtime Database. It loads the active boss
 * setup, the boss's health, the leaderboards, the last-hit record and the player's own damage
 * entry, then lets the game spawn the boss, submit damage and claim rank rewards. Startup waits
 * for a platform login and a successful time request before GetCurrentBoss sets CurrentBoss and
 * initDataBoss, and every other reader coroutine blocks until that flag is true. Each database
 * read pushes onto stackLoading and its callback pops, so IEReloadData can run its steps in order
 * by waiting for the stack to empty between them. Boss health is lowered through a retried
 * transaction, while player records, last-hit timestamps and reward flags are plain writes under
 * the boss's node, and a PlayerPrefs entry remembers which bosses the player damaged so an earlier
 * boss's reward can still be claimed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using Firebase.Database;
using Firebase.Extensions;
using Firebase.Unity.Editor;
using ObserverFramework;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class WorldBossController : SingletonSingle<WorldBossController>
{
    public GameObject[] bosses;
    public Sprite[] bossIcons;
    public GameObject boss;

    public RewardConstruct[] rewards;
    public string userID;

    /// <summary>
    /// Copied from the boss record's damage field each time GetBossData parses the record.
    /// </summary>
    public int BossDamage { get; private set; }
    public bool InternetConnected { get; private set; }
    public string LastHitReward { get; private set; }
    /// <summary>
    /// Health computed by the most recent successful transaction handler run. It can go below zero
    /// because the handler only subtracts: 300 health hit for 500 gives -200.
    /// </summary>
    public long HealBossRemain { get; private set; }
    public long BossTotalHeal { get; private set; }
    /// <summary>
    /// Indexes bosses, bossIcons and bonusEffects, and is cast to Boss to get the database node
    /// name. It is set only by GetCurrentBoss from the BOSS_DATA record.
    /// </summary>
    public int CurrentBoss { get; private set; }
    /// <summary>
    /// Boss whose leaderboard decides the claimable reward, chosen in IEReloadData. It differs from
    /// CurrentBoss when the saved list of fought bosses does not contain the current one.
    /// </summary>
    public Boss BossReward { get; private set; }

    /// <summary>
    /// Database layout used below: BOSS/BOSS_DATA holds the setup record. Under BOSS, a child named
    /// after each Boss value holds currentHeal, totalHeal, END, LISTUSERS keyed by user id, and
    /// LASTHIT keyed by user id with a TIME child. The lower-case constants are JSON field names
    /// inside those records, so they must match the serialized field names that queries and the
    /// transaction look up.
    /// </summary>
    public const string URL_DATABASE = "https://world-boss-db.example/";
    public const string URL_TIME = "https://script.googleusercontent.com/macros/echo?user_content_key=YOUR_USER_CONTENT_KEY&lib=YOUR_LIBRARY_ID";
    public const string BOSS_NODE = "BOSS";
    public const string DAMAGE_NODE = "DAMAGE";
    public const string BOSS_SETUP_NODE = "BOSS_DATA";
    public const string LIST_USERS = "LISTUSERS";
    public const string LAST_HIT = "LASTHIT";
    public const string END = "END";
    public const string TIME = "TIME";
    public const string TOTAL_DAMAGE = "totalDamageDealed";
    public const string TOTAL_PERCENT_DAMAGE = "totalPercentDamagedDealed";
    public const string IS_REWARD_BOSS = "isRewardBoss";
    public const string ID = "id";
    public const string NAME = "name";
    public const string AVATAR_URL = "avatarUrl";
    public const string BOSS_TOTAL_HEAL = "totalHeal";
    public const string BOSS_CURRENT_HEAL = "currentHeal";
    public const string KEY_FIGHT_BOSS = "KeyFightWasBoss";

    /// <summary>
    /// Time parsed from the time request's response body in CheckInternetConnect. GetBossTime
    /// shifts it back eight hours and compares it against the boss close time.
    /// </summary>
    public DateTime Date = new DateTime();
    public ServerTimeStruct serverTime = new ServerTimeStruct();
    /// <summary>
    /// Maximum number of characters GetNamePlayer keeps before appending the ellipsis.
    /// </summary>
    public int limitName = 20;

    public DatabaseReference database;

    public bool bossSpawned;
    /// <summary>
    /// Set once GetCurrentBoss has parsed the setup record. Every data coroutine waits on it first,
    /// so if that read fails they keep waiting.
    /// </summary>
    public bool initDataBoss;
    /// <summary>
    /// bossDie is set when the loaded boss health is at or below zero, or by the test helper.
    /// endEvent is set by CheckBossEnd or GetBossTime. Nothing in this class sets either back to
    /// false.
    /// </summary>
    public bool bossDie;
    public bool endEvent;

    public WorldBossDataContruct worldBossDataContruct;

    /// <summary>
    /// currentUser is the player's entry on the current boss and is the record SubmitDamageBoss
    /// writes back. userRewardEndEvent is the entry on BossReward and carries the isRewardBoss flag
    /// checked before a claim.
    /// </summary>
    public UserDamagedData currentUser;
    public UserDamagedData userRewardEndEvent;

    /// <summary>
    /// Filled by asynchronous callbacks and read through the getters. userListReward holds every
    /// player on BossReward, sorted by damage share, so GiveReward can find the player's rank.
    /// </summary>
    private List<UserDamagedData> leaderBoardList = new List<UserDamagedData>();
    private List<UserDamagedData> leaderBoardAroundUserList = new List<UserDamagedData>();
    private List<UserDamagedData> userList = new List<UserDamagedData>();
    private List<UserDamagedData> userListReward = new List<UserDamagedData>();

    public Sprite icGem;
    public Sprite icCoin;
    public Sprite icCard;
    [Header("Last hit")]
    public RewardConstruct rewardConstructLastHit;

    /// <summary>
    /// Count of outstanding asynchronous requests. Every request pushes one entry and its success
    /// path pops one, and ErrorLoading clears it. Only Count is read, never the bool values.
    /// </summary>
    public Stack<bool> stackLoading = new Stack<bool>();
    private string m_BossDataJson;
    private WorldBossData m_Boss;
    /// <summary>
    /// Set by the transaction handler on a successful update and polled by SubmitTransaction. That
    /// loop retries until the flag is true, then resets it for the next submission.
    /// </summary>
    private bool m_IsTransactionDone;
    private bool m_DoneGetUserAround;

    [Header("Bonus Effect")]
    public BonusEffectData[] bonusEffects;
    /// <summary>
    /// Percent bonuses recomputed by SetupBonusHealth and SetupBonusDamage and copied into the
    /// battle manager.
    /// </summary>
    public int TotalHealthBonus;
    public int TotalDamageBonus;

    private void Start()
    {
        StartCoroutine(IEInitDataWhenStartGame());
    }

    /// <summary>
    /// The order matters: the user id must be known and the database root set before any request.
    /// GetCurrentBoss runs only after the time request succeeds, so without a connection
    /// initDataBoss stays false and every data coroutine keeps waiting.
    /// </summary>
    private IEnumerator IEInitDataWhenStartGame()
    {
        yield return StartCoroutine(GetUserId());
        Firebase.FirebaseApp.DefaultInstance.SetEditorDatabaseUrl(URL_DATABASE);
        database = FirebaseDatabase.DefaultInstance.RootReference;

        StartCoroutine(CheckInternetConnect((isConnected) =>
        {
            if (isConnected)
            {
                Debug.Log("Internet connected");
                GetCurrentBoss();
            }
            else
            {
                Debug.LogError("Internet not connect");
            }
        }));
    }

    public void ReloadDataBoss(Action actionEndLoading)
    {
        StartCoroutine(IEReloadData(actionEndLoading));
    }
    /// <summary>
    /// Full refresh started by ReloadDataBoss, with steps kept in order by waiting for stackLoading
    /// to empty. The order is boss record, both leaderboards, the end flag, the player's entry on
    /// the reward boss, the claim check, then avatar downloads for both leaderboards, the bonuses
    /// and the callback. If a request fails, ErrorLoading empties the stack, so the waits pass and
    /// later steps run on whatever data was loaded.
    /// </summary>
    private IEnumerator IEReloadData(Action actionEndLoading)
    {
        yield return new WaitUntil(() => initDataBoss);
        yield return StartCoroutine(GetBossData());
        yield return new WaitUntil(() => stackLoading.Count == 0);

        yield return StartCoroutine(GetLeaderBoardData());
        yield return StartCoroutine(GetLeaderboardAroundCurrentUser());
        yield return new WaitUntil(() => stackLoading.Count == 0);

        yield return StartCoroutine(CheckBossEnd());

        // Picks the boss to settle rewards on. Example: the saved list is [Boss1] and CurrentBoss
        // is 1 (Boss2); Boss2 is not in the list, so rewards are checked on Boss1. A missing list,
        // or one that already contains the current boss, settles on the current boss.
        Boss bossReward = Boss.Limit;
        List<Boss> lstBossSave = CheckRewardWasWarBoss();
        if (lstBossSave != null && !lstBossSave.Contains((Boss)CurrentBoss))
        {
            bossReward = lstBossSave[0];
        }
        else
        {
            bossReward = (Boss)CurrentBoss;
        }
        BossReward = bossReward;
        yield return StartCoroutine(GetUserOnBoss(bossReward));
        yield return new WaitUntil(() => stackLoading.Count == 0 );


        // Shows the claim button and loads the full player list and the last hit only when there
        // is something to claim. On the current boss the boss must also be dead. In both cases the
        // player must have dealt damage and the entry must not yet have isRewardBoss set.
        if (lstBossSave == null || lstBossSave.Contains((Boss)CurrentBoss))
        {
            if (bossDie)
            {
                userRewardEndEvent = currentUser;
                if (!userRewardEndEvent.isRewardBoss && SingletonSingle<WorldBossController>.s_Instance.currentUser.totalDamageDealed > 0)
                {
                    MainMenu.Instance.worldBossPanel.btnClaim.gameObject.SetActive(true);
                    yield return StartCoroutine(GetListUser(bossReward, userListReward));
                    yield return StartCoroutine(GetLastHit(bossReward));
                }
            }
        }
        else if (lstBossSave != null && lstBossSave.Count != 0 && !lstBossSave.Contains((Boss)CurrentBoss))
        {
            if (!userRewardEndEvent.isRewardBoss && userRewardEndEvent.totalDamageDealed > 0)
            {
                MainMenu.Instance.worldBossPanel.btnClaim.gameObject.SetActive(true);
                yield return StartCoroutine(GetListUser(bossReward, userListReward));
                yield return StartCoroutine(GetLastHit(bossReward));
            }
        }
        else
        {
            MainMenu.Instance.worldBossPanel.btnClaim.gameObject.SetActive(false);
        }
        yield return new WaitUntil(() => stackLoading.Count == 0);
        // Each download pushes its own entry, so one list's avatars finish before the next list
        // starts.
        yield return StartCoroutine(GetAvatar(leaderBoardList));
        yield return new WaitUntil(() => stackLoading.Count == 0);
        yield return StartCoroutine(GetAvatar(leaderBoardAroundUserList));
        yield return new WaitUntil(() => stackLoading.Count == 0);
        SetupBonusHealth();
        SetupBonusDamage();
        Debug.Log("actionEndLoading");
        if(actionEndLoading != null)
            actionEndLoading();
    }
    #region GET_DATA

    public IEnumerator GetUserId()
    {
        // Blocks until the game service reports a login, then takes the id from the backup
        // manager. This id is the key of the player's node under LISTUSERS.
        yield return new WaitUntil(() => Plugin.GameServiceController.instance.isLogin);

        userID = SingletonParent<BackupManager>.instance.GetIdBackupRestore();
    }

    public void ReloadData()
    {
        Debug.Log("world boss reload data");
        this.PostEvent(EventID.ReloadPanelWorldBoss);
        this.PostEvent(EventID.ShowPlayerInfo);
    }

    /// <summary>
    /// Reads the whole BOSS node but keeps only the child named after the current boss,
    /// deserializing it into m_Boss. SpawnBoss, the health getters and the damage share calculation
    /// read m_Boss, so this must have succeeded at least once before they run. If parsing throws,
    /// ErrorLoading runs in place of the pop.
    /// </summary>
    public IEnumerator GetBossData()
    {
        yield return new WaitUntil(() => initDataBoss);

        ResetBossSpawn();

        stackLoading.Push(true);
        database.Child(BOSS_NODE).GetValueAsync().ContinueWithOnMainThread(task =>
        {
            if (task.IsFaulted)
            {
                Debug.LogError("Can not get data with exception " + task.Exception);
                ErrorLoading();
            }
            else if (task.IsCompleted)
            {
                try
                {
                    DataSnapshot bossData = task.Result;
                    m_BossDataJson = bossData.Child(((Boss)CurrentBoss).ToString()).GetRawJsonValue();
                    m_Boss = JsonUtility.FromJson<WorldBossData>(m_BossDataJson);

                    BossDamage = m_Boss.damage;
                    BossTotalHeal = m_Boss.totalHeal;

                    if (m_Boss.currentHeal <= 0)
                    {
                        bossDie = true;
                    }
                    stackLoading.Pop();
                    Debug.Log("m_BossDataJson=" + JsonUtility.ToJson(m_Boss));
                }
                catch (System.Exception ex)
                {
                    Debug.LogError(ex);
                    ErrorLoading();
                }
            }
        });
    }

    /// <summary>
    /// The server orders players by damage share ascending and returns the last ten, which are the
    /// ten highest; the local sort then puts them in descending order. An exception while parsing
    /// is logged, but the pop still happens, leaving a partial list.
    /// </summary>
    public IEnumerator GetLeaderBoardData()
    {
        yield return new WaitUntil(() => initDataBoss);

        leaderBoardList.Clear();

        stackLoading.Push(true);

        database.Child(BOSS_NODE).Child(((Boss)CurrentBoss).ToString()).Child(LIST_USERS).OrderByChild(TOTAL_PERCENT_DAMAGE)
            .LimitToLast(10)
            .GetValueAsync().ContinueWithOnMainThread(task =>
            {
                if (task.IsFaulted)
                {
                    Debug.LogError("Can not get data with exception " + task.Exception);
                    ErrorLoading();
                }
                else if (task.IsCompleted)
                {
                    if(task.Result == null){
                        stackLoading.Pop();
                        return;
                    }
                    DataSnapshot mDataSnapshot = task.Result;
                    Debug.Log("GetLeaderBoardData=" + mDataSnapshot.GetRawJsonValue());

                    try
                    {
                        foreach (DataSnapshot userData in mDataSnapshot.Children)
                        {
                        if(userData!=null){
                            leaderBoardList.Add(JsonUtility.FromJson<UserDamagedData>(userData.GetRawJsonValue().ToString()));
                            }
                            
                        }
                        leaderBoardList.Sort((x, y) => y.totalPercentDamagedDealed.CompareTo(x.totalPercentDamagedDealed));
                    }
                    catch (System.Exception ex)
                    {
                        Debug.LogError(ex);
                    }

                    stackLoading.Pop();
                }
            });
    }

    /// <summary>
    /// Builds the neighbourhood around the player. It first reads the player's own entry, then
    /// sends two ordered queries, one ending at and one starting at the player's share, with the
    /// player id as tie-breaker. Each query returns at most two entries, normally including the
    /// player, who is filtered out by id. The merged list is sorted by share descending.
    /// </summary>
    public IEnumerator GetLeaderboardAroundCurrentUser()
    {
        yield return new WaitUntil(() => initDataBoss);
        string currentBoss = ((Boss)CurrentBoss).ToString();

        leaderBoardAroundUserList.Clear();
 
        // Three entries: one for the player's own read and one for each neighbour query. When the
        // player has no entry yet, all three are popped at once and the newboss preference is set.
        stackLoading.Push(true);
        stackLoading.Push(true);
        stackLoading.Push(true);

        database.Child(BOSS_NODE).Child(currentBoss).Child(LIST_USERS).Child(userID).GetValueAsync().ContinueWithOnMainThread(task =>
        {
            if (task.IsFaulted)
            {
                Debug.LogError("Cannot get leaderboard around user with exception " + task.Exception);
                ErrorLoading();
            }
            else if (task.IsCompleted)
            {
                DataSnapshot userSnapshot = task.Result;
                if (userSnapshot.GetRawJsonValue() == null)
                {
                    Debug.Log("User Current Null");
                    PlayerPrefs.SetInt("newboss", 1);
                    stackLoading.Pop();
                    stackLoading.Pop();
                    stackLoading.Pop();
                    return;
                }
                Debug.Log("GetLeaderboardAroundCurrentUser=" + userSnapshot.GetValue(true));

                try
                {
                    currentUser = JsonUtility.FromJson<UserDamagedData>(userSnapshot.GetRawJsonValue().ToString());
                    stackLoading.Pop();
                }
                catch (System.Exception ex)
                {
                    Debug.LogError(ex);
                }

                leaderBoardAroundUserList.Add(currentUser);
                

                // In ascending order, EndAt plus LimitToLast(2) returns the player and the next
                // player below. With shares 0.10, 0.25 (the player) and 0.40, this yields 0.10 and
                // 0.25.
                database.Child(BOSS_NODE)
                    .Child(((Boss)CurrentBoss).ToString())
                    .Child(LIST_USERS)
                    .OrderByChild(TOTAL_PERCENT_DAMAGE)
                    .EndAt(currentUser.totalPercentDamagedDealed, currentUser.id).LimitToLast(2)
                    .GetValueAsync().ContinueWithOnMainThread(t =>
                    {
                        if (t.IsFaulted)
                        {
                            Debug.LogError("Done get current user but cannot get user around with exception " +
                                          t.Exception);
                            ErrorLoading();
                        }
                        else if (t.IsCompleted)
                        {
                            Debug.Log("get leaderboard around done ");
                            try
                            {
                                DataSnapshot mDataSnapshot = t.Result;

                                foreach (var user in mDataSnapshot.Children)
                                {
                                    UserDamagedData u = JsonUtility.FromJson<UserDamagedData>(user.GetRawJsonValue().ToString());
                                    if (u.id != currentUser.id)
                                    {
                                        leaderBoardAroundUserList.Add(u);
                                    }
                                }
                                leaderBoardAroundUserList.Sort((x, y) => y.totalPercentDamagedDealed.CompareTo(x.totalPercentDamagedDealed));
                            }
                            catch (System.Exception ex)
                            {
                                Debug.LogError(ex.Message);
                            }

                            stackLoading.Pop();
                        }
                    });

                // StartAt plus LimitToFirst(2) returns the player and the next player above. With
                // the same shares it yields 0.25 and 0.40, so the sorted list becomes 0.40, 0.25,
                // 0.10.
                database.Child(BOSS_NODE).Child(((Boss)CurrentBoss).ToString()).Child(LIST_USERS)
                    .OrderByChild(TOTAL_PERCENT_DAMAGE)
                    .StartAt(currentUser.totalPercentDamagedDealed, currentUser.id).LimitToFirst(2)
                    .GetValueAsync().ContinueWithOnMainThread(t =>
                    {
                        if (t.IsFaulted)
                        {
                            Debug.LogError("Done get current user but cannot get user around with exception " +
                                          t.Exception);
                            ErrorLoading();
                        }
                        else if (t.IsCompleted)
                        {
                            try
                            {
                                DataSnapshot mDataSnapshot = t.Result;

                                foreach (var user in mDataSnapshot.Children)
                                {
                                    UserDamagedData u = JsonUtility.FromJson<UserDamagedData>(user.GetRawJsonValue().ToString());
                                    if (u.id != currentUser.id)
                                    {
                                        leaderBoardAroundUserList.Add(u);
                                    }
                                }
                                leaderBoardAroundUserList.Sort((x, y) => y.totalPercentDamagedDealed.CompareTo(x.totalPercentDamagedDealed));
                            }
                            catch (System.Exception ex)
                            {
                                Debug.LogError(ex.Message);
                            }

                            stackLoading.Pop();
                        }
                    });
            }
        });
    }

    /// <summary>
    /// Orders the boss's LASTHIT children by their TIME timestamp and keeps only the latest. Its
    /// key is the id SubmitBossDie wrote the hit under, and it is stored in LastHitReward. With no
    /// children, LastHitReward keeps its previous value.
    /// </summary>
    public IEnumerator GetLastHit(Boss bossReward)
    {
        yield return new WaitUntil(() => initDataBoss);

        stackLoading.Push(true);

        database.Child(BOSS_NODE)
            .Child(bossReward.ToString())
            .Child(LAST_HIT).OrderByChild(TIME)
            .LimitToLast(1).GetValueAsync().ContinueWithOnMainThread(task =>
            {
                if (task.IsFaulted)
                {
                    Debug.LogError("Cannot get last hit with exception "+task.Exception);
                    ErrorLoading();
                }
                else if (task.IsCompleted)
                {
                    try
                    {
                        DataSnapshot mDataSnapshot = task.Result;
                        Debug.Log("GetLastHit="+mDataSnapshot.GetRawJsonValue().ToString());
                        foreach (var r in mDataSnapshot.Children)
                        {
                            LastHitReward = r.Key;
                        }
                    }
                    catch (System.Exception ex)
                    {
                        Debug.LogError(ex.Message);
                    }
                    stackLoading.Pop();
                }
            });
    }

    /// <summary>
    /// Sets endEvent when the boss's END node holds the raw JSON value 1. Any other value, or no
    /// node, leaves endEvent as it was rather than clearing it.
    /// </summary>
    public IEnumerator CheckBossEnd()
    {
        yield return new WaitUntil(() => initDataBoss);

        stackLoading.Push(true);
        database.Child(BOSS_NODE).Child(((Boss)CurrentBoss).ToString()).Child(END)
            .GetValueAsync().ContinueWithOnMainThread(task =>
            {
                if (task.IsFaulted)
                {
                    Debug.LogError("Cannot detect boss end or not with exception "+task.Exception);
                    ErrorLoading();
                }
                else if (task.IsCompleted)
                {
                    try
                    {
                        DataSnapshot mDataSnapshot = task.Result;
                        if (mDataSnapshot.GetRawJsonValue() == "1")
                        {
                            endEvent = true;
                        }
                    }
                    catch (System.Exception ex)
                    {
                        Debug.LogError(ex.Message);
                    }
                    stackLoading.Pop();
                }
            });

    }

    /// <summary>
    /// Loads the player's entry on the given boss, which may be an earlier boss, into
    /// userRewardEndEvent. With no entry it pops and leaves the field unchanged.
    /// </summary>
    public IEnumerator GetUserOnBoss(Boss bossData)
    {

        yield return new WaitUntil(() => initDataBoss);
        string currentBoss = bossData.ToString();

        stackLoading.Push(true);
        database.Child(BOSS_NODE).Child(currentBoss).Child(LIST_USERS).Child(userID).GetValueAsync().ContinueWithOnMainThread(task =>
        {
            if (task.IsFaulted)
            {
                Debug.LogError("Cannot get leaderboard around user with exception " + task.Exception);
                ErrorLoading();
            }
            else if (task.IsCompleted)
            {
                DataSnapshot userSnapshot = task.Result;

                if (userSnapshot.GetRawJsonValue() == null)
                {
                    Debug.Log("User Current Null");
                    stackLoading.Pop();
                    return;
                }
                try
                {
                    userRewardEndEvent = JsonUtility.FromJson<UserDamagedData>(userSnapshot.GetRawJsonValue().ToString());
                    stackLoading.Pop();
                }
                catch (System.Exception ex)
                {
                    Debug.LogError(ex);
                }
            }
        });
    }

    /// <summary>
    /// First request of the session: reads the setup record, sets CurrentBoss from it, raises
    /// initDataBoss and posts InitDataBoss. If the read fails, initDataBoss is set to false and the
    /// pushed entry is not popped.
    /// </summary>
    public void GetCurrentBoss()
    {
        stackLoading.Push(true);

        database.Child(BOSS_NODE).Child(BOSS_SETUP_NODE).GetValueAsync().ContinueWithOnMainThread(task =>
        {
            if (task.IsFaulted)
            {
                Debug.LogError("Can not get current boss with exception " + task.Exception);

                initDataBoss = false;
            }
            else if (task.IsCompleted)
            {
                try
                {
                    Debug.Log("Init data boss success");
                    DataSnapshot worldBossData = task.Result;
                    worldBossDataContruct = JsonUtility.FromJson<WorldBossDataContruct>(worldBossData.GetRawJsonValue());

                    CurrentBoss = worldBossDataContruct.currentBoss;

                    initDataBoss = true;
                    this.PostEvent(EventID.InitDataBoss);
                 
                }
                catch (System.Exception ex)
                {
                    Debug.LogError(ex);
                }
                stackLoading.Pop();
            }
        });
    }

    #endregion

    /// <summary>
    /// Instantiates the prefab at index CurrentBoss at y equal to the main camera's
    /// orthographicSize plus 2. It then initializes the boss from the total and current health in
    /// m_Boss as last read by GetBossData.
    /// </summary>
    public EnemyBoss SpawnBoss()
    {

        boss = Instantiate(bosses[CurrentBoss], new Vector3(0, Camera.main.orthographicSize + 2, 0), Quaternion.identity);
        boss.GetComponentInChildren<EnemyBoss>().Init(m_Boss.totalHeal, m_Boss.currentHeal);
        boss.SetActive(true);
        bossSpawned = true;
        return boss.GetComponentInChildren<EnemyBoss>();
    }

    /// <summary>
    /// Runs a database transaction on the whole current boss node and subtracts damageValue from
    /// currentHeal. The handler can run more than once when the stored value changes, each time
    /// recomputing from the value it is given. A null value aborts and leaves m_IsTransactionDone
    /// false, so SubmitTransaction tries again.
    /// </summary>
    public Task<DataSnapshot> SubmitDataWithTransaction(int damageValue)
    {
        string avatarPath = PlayerPrefs.GetString("currentavartarurl");
        Debug.Log("userID=" + userID + " damageValue=" + damageValue);
        return database.Child(BOSS_NODE).Child(((Boss)CurrentBoss).ToString()).RunTransaction(mutableData =>
         {

             var status = mutableData.Value as Dictionary<string, object>;
             if (status == null)
             {
                 m_IsTransactionDone = false;
                 Debug.LogError("handle data null");
                 return TransactionResult.Abort();
             }

             // The cast unboxes, so it succeeds only when the stored health arrives as a long.
             long currentHeal = (long)status[BOSS_CURRENT_HEAL];
             currentHeal -= damageValue;
             status[BOSS_CURRENT_HEAL] = currentHeal;

             mutableData.Value = status;
             Debug.Log("handle transaction done");
             HealBossRemain = currentHeal;
             m_IsTransactionDone = true;
             return TransactionResult.Success(mutableData);
         });
    }

    /// <summary>
    /// Writes the player's whole entry for the current boss, then records that boss in the local
    /// saved list. An empty id is re-read from the backup manager; if it is still empty, only a
    /// message is shown. totalDamageDealed must already hold the player's accumulated damage, since
    /// the share is derived from it here.
    /// </summary>
    public void SubmitDamageBoss()
    {
        if (userID == string.Empty)
        {
            userID = SingletonParent<BackupManager>.instance.GetIdBackupRestore();
        }
        if (userID == string.Empty)
        {
            NotifyInfo.Instance.SetInfo("Please login game services and try again!", 0f);
        }
        else
        {
            currentUser.id = userID;
            currentUser.name = PlayFabsControl.s_Instance.currentPlayer.Name;
            currentUser.avatarUrl = PlayerPrefs.GetString("currentavartarurl");
            currentUser.isRewardBoss = false;
            // Share is damage divided by the boss's total health, for example 2500 / 10000 = 0.25.
            // The leaderboard queries order by this field.
            currentUser.totalPercentDamagedDealed = (float)((float)currentUser.totalDamageDealed / (float)m_Boss.totalHeal);
            database.Child(BOSS_NODE).Child(((Boss)CurrentBoss).ToString()).Child(LIST_USERS).Child(userID).SetRawJsonValueAsync(JsonUtility.ToJson(currentUser));
            SetBossWasWar((Boss)CurrentBoss);
        }

    }

    /// <summary>
    /// Writes the database's server timestamp placeholder under LASTHIT, then the user id, then
    /// TIME. The server replaces it with its own time in milliseconds, and GetLastHit orders by
    /// that value.
    /// </summary>
    public void SubmitBossDie()
    {
        Dictionary<string, object> timestampSubmit = new Dictionary<string, object>();
        timestampSubmit.Add(".sv", "timestamp");

        database.Child(BOSS_NODE).Child(((Boss)CurrentBoss).ToString()).Child(LAST_HIT).Child(userID).Child(TIME).SetValueAsync(timestampSubmit);
    }

    public void SubmitUpdateCurrentUser(int currentBoss, UserDamagedData userData)
    {
        database.Child(BOSS_NODE).Child(((Boss)currentBoss).ToString()).Child(LIST_USERS).Child(userID).SetRawJsonValueAsync(JsonUtility.ToJson(userData));
    }

    /// <summary>
    /// Retries the transaction until a handler run reports success. It waits for each task to
    /// complete and then one real-time second before checking again, and resets the flag at the end
    /// so the next call starts fresh.
    /// </summary>
    public IEnumerator SubmitTransaction(int dataIn)
    {
        while (!m_IsTransactionDone)
        {
            Task<DataSnapshot> transaction = SubmitDataWithTransaction(dataIn);
            Debug.Log("Submit data ...");
            yield return new WaitUntil(() => transaction.IsCompleted);
            yield return new WaitForSecondsRealtime(1f);
        }

        m_IsTransactionDone = false;
    }

    /// <summary>
    /// A GET request to the time service serves both as a connectivity check and as the clock
    /// source. On success the response text must parse as a DateTime; if Convert.ToDateTime throws,
    /// the coroutine stops before the callback and InternetConnected is not updated. The callback
    /// runs before InternetConnected is assigned, so it still sees the old value.
    /// </summary>
    public IEnumerator CheckInternetConnect(System.Action<bool> _action)
    {
        UnityWebRequest req = UnityWebRequest.Get(URL_TIME);
        yield return req.Send();

        if (req.isError)
        {
            _action(false);
            InternetConnected = false;
        }
        else if (req.isDone)
        {
            Date = Convert.ToDateTime(req.downloadHandler.text);
            _action(true);
            InternetConnected = true;
        }
    }

    /// <summary>
    /// Reads every player entry on the given boss into the supplied list, replacing its contents.
    /// It then sorts by damage share descending, so list position plus one is the rank GiveReward
    /// uses.
    /// </summary>
    public IEnumerator GetListUser(Boss bossData, List<UserDamagedData> lstUserDamage)
    {
        yield return new WaitUntil(() => initDataBoss);

        stackLoading.Push(true);

        database.Child(BOSS_NODE)
            .Child(bossData.ToString())
            .Child(LIST_USERS)
            .GetValueAsync().ContinueWithOnMainThread(task =>
          {
              if (task.IsFaulted)
              {
                  Debug.LogError("can not get all users with exception " + task.Exception);
                  ErrorLoading();
              }
              else if (task.IsCompleted)
              {
                  DataSnapshot userSnapshot = task.Result;

                  lstUserDamage.Clear();
                  foreach (var us in userSnapshot.Children)
                  {
                      lstUserDamage.Add(JsonUtility.FromJson<UserDamagedData>(us.GetRawJsonValue()));
                  }

                  lstUserDamage.Sort((x, y) => y.totalPercentDamagedDealed.CompareTo(x.totalPercentDamagedDealed));
                  stackLoading.Pop();
              }
          });
    }

    /// <summary>
    /// Finds the player's rank in userListReward by comparing each entry's id, passed through
    /// FormatEmailToPath, with userID. On the first match not yet rewarded, it sets the flag,
    /// writes the entry back and grants the reward for rank i + 1. Otherwise, or with no match, it
    /// returns null. Example: a match at index 4 is rank 5, which GetReward maps to rewards[3].
    /// </summary>
    public List<RewardGiveUI> GiveReward()
    {
        for (int i = 0; i < userListReward.Count; i++)
        {
            if (SingletonParent<BackupManager>.instance.FormatEmailToPath(userListReward[i].id) == userID)
            {
                Debug.Log("user at " + (i + 1));
                if (!userRewardEndEvent.isRewardBoss)
                {
                    userRewardEndEvent.isRewardBoss = true;
                    SubmitUpdateCurrentUser((int)BossReward, userRewardEndEvent);
                    int index = GetReward(i + 1);
                    return GetRewardItem(rewards[index]);
                }
                break;
            }
        }
        return null;
    }

    /// <summary>
    /// Maps rank to a reward slot: ranks 1 to 3 give slots 0 to 2, 4 to 10 give 3, 11 to 100 give
    /// 4, 101 to 500 give 5, and higher ranks give 6, so rewards needs at least seven entries. It
    /// also marks the reward as taken in the database through SubmitReward.
    /// </summary>
    private int GetReward(int rank)
    {
        int index = -1;
        if (rank <= 10)
        {
            if (rank >= 4)
            {
                index = 3;
            }
            else
            {
                index = rank - 1;
            }
        }
        else if (rank > 10 && rank <= 100)
        {
            index = 4;
        }
        else if (rank > 100 && rank <= 500)
        {
            index = 5;
        }
        else
        {
            index = 6;
        }

        SubmitReward(index);

        return index;

    }

    /// <summary>
    /// Sets the isRewardBoss child of the player's entry on BossReward to true, so a later reload
    /// does not offer the claim again.
    /// </summary>
    private void SubmitReward(int rewardIndex)
    {
        database.Child(BOSS_NODE).Child(BossReward.ToString()).Child(LIST_USERS).Child(userID).Child(IS_REWARD_BOSS).SetValueAsync(true);
    }

    /// <summary>
    /// Grants the reward locally and builds the UI entries in the same order. Gems and coins are
    /// always added, even when zero. Then come booterAmount random boosters, one random car paint
    /// and one random card, each only when its amount is positive.
    /// </summary>
    public List<RewardGiveUI> GetRewardItem(RewardConstruct rewardGive)
    {
        List<RewardGiveUI> listItem = new List<RewardGiveUI>();

        BattleManager.Instance.playerInfo.AddGem(rewardGive.gemAmount);

        RewardGiveUI gem = new RewardGiveUI(icGem, null, rewardGive.gemAmount);
        listItem.Add(RewardGiveUI.Instance(gem));

        BattleManager.Instance.playerInfo.AddCoin(rewardGive.coinAmount);
		RewardGiveUI coin = new RewardGiveUI(icCoin, null, rewardGive.coinAmount);
        listItem.Add(RewardGiveUI.Instance(coin));

        if (rewardGive.booterAmount > 0)
        {
            BoosterType[] lstBooster = new BoosterType[rewardGive.booterAmount];
            for (int i = 0; i < lstBooster.Length; i++)
            {
                // Integer Random.Range excludes its upper bound, so each booster is one of types 0
                // to 5. Each booster adds one to the stored count and gets its own UI entry.
                int random = Random.Range(0, 6);
                BoosterType r = (BoosterType)random;
                DataManager.s_Instance.SetAmountBooster(r, DataManager.s_Instance.GetAmountBooster(r) + 1);
                BoosterInfo boosterReward = DataManager.s_Instance.GetBoosterInfo(r);

                RewardGiveUI itemBooster = new RewardGiveUI(boosterReward.spriteBooster, null, 1);
                listItem.Add(RewardGiveUI.Instance(itemBooster));
            }
        }

        if (rewardGive.carPaintAmount > 0)
        {
            // Picks a colour from 1 to 19, because the upper bound is excluded, then unlocks and
            // saves it. One colour is unlocked whatever carPaintAmount is; the amount is passed
            // only to the UI entry.
            int randomCar = Random.Range(1, 20);
            CarColorEnum color = (CarColorEnum)randomCar;
            var car = BattleManager.Instance.resources.GetCarByType(color);
            CarModel.s_CarColorUnlock[randomCar] = true;
            Profile.Instance.SaveUnlockColor();
		    RewardGiveUI carGetReward = new RewardGiveUI(car, null, rewardGive.carPaintAmount, true);
            listItem.Add(RewardGiveUI.Instance(carGetReward));
        }

        if (rewardGive.cardAmount > 0)
        {
            
            // A random subset from 0 to 3 and a random card from 0 to 7 go to the event
            // controller. The UI shows the generic card icon with cardAmount.
            int subset = Random.Range(0, 4);
            int card = Random.Range(0, 8);
            EventController.s_Instance.GiftCard(subset, card);

            RewardGiveUI cardGet = new RewardGiveUI(icCard, null, rewardGive.cardAmount);
            listItem.Add(RewardGiveUI.Instance(cardGet));

        }

        return listItem;
    }

    public List<UserDamagedData> GetLeaderBoardList()
    {
        return leaderBoardList;
    }

    /// <summary>
    /// Trims the neighbourhood list in place to its first three entries; for example, five entries
    /// lose indices 4 and 3. The stored list itself changes, not a copy.
    /// </summary>
    public List<UserDamagedData> GetLeaderBoardAround()
    {
        for (int i = leaderBoardAroundUserList.Count - 1; i > 2; i--)
        {
            leaderBoardAroundUserList.RemoveAt(i);
        }
        return leaderBoardAroundUserList;
    }

    public Sprite GetBossIcon()
    {
        return bossIcons[(int)CurrentBoss];
    }

    public string GetBossName()
    {
        return m_Boss.name;
    }

    public int GetCurrentBossHeal()
    {
        return m_Boss.currentHeal;
    }

    public int GetTotalBossHeal()
    {
        return m_Boss.totalHeal;
    }

    /// <summary>
    /// Truncates names longer than limitName and appends an ellipsis. A 25-character name with
    /// limit 20 becomes 20 characters plus ..., 23 in total. A null name is returned unchanged.
    /// </summary>
    public string GetNamePlayer(string _nameplayer)
    {
        string setnew = _nameplayer;
        if (setnew != null && setnew.Length > limitName)
        {
            setnew = _nameplayer.Substring(0, limitName) + "...";
        }
        return setnew;
    }

    /// <summary>
    /// Polls the legacy WWW request once per frame. The avatar is set only when there is no error,
    /// and the stack entry pushed by GetAvatar is popped in both cases.
    /// </summary>
    private IEnumerator DownloadImageFromUrl(string url, UserDamagedData _user)
    {
        WWW www = new WWW(url);
        while (!www.isDone)
        {
            yield return null;
        }
        if (www.error == null)
        {
            _user.avatar = www.texture;
        }
        www.Dispose();
        www = null;
        stackLoading.Pop();
    }

    /// <summary>
    /// Waits for the end of the frame, then starts one download per user with one stack entry each,
    /// without waiting for them. Callers wait on stackLoading to learn when all have finished.
    /// </summary>
    private IEnumerator GetAvatar(List<UserDamagedData> lsUser)
    {
        yield return new WaitForEndOfFrame();
        foreach (UserDamagedData item in lsUser)
        {
            stackLoading.Push(true);
            StartCoroutine(DownloadImageFromUrl(item.avatarUrl, item));
        }
    }

    /// <summary>
    /// Converts the setup record's open and close times, millisecond strings counted from
    /// 1970-01-01, to DateTime, then refreshes Date with a new time request. When connected, the
    /// event counts as ended if Date minus eight hours is two or more days past close or the boss
    /// is dead; _updateTime then gets close plus one day, and otherwise the close time. When not
    /// connected, only _updateTime runs, with a default DateTime and false.
    /// </summary>
    public void GetBossTime(Action _callBack = null, Action<DateTime, DateTime, bool> _updateTime = null)
    {

        DateTime startFrame = new DateTime(1970, 1, 1);//server time
        DateTime openTime = startFrame.AddMilliseconds(Double.Parse(worldBossDataContruct.openTimeBoss));

        DateTime startDate = new DateTime(1970, 1, 1);//server time
        DateTime closeTime = startDate.AddMilliseconds(Double.Parse(worldBossDataContruct.closeTimeBoss));


        UnityEngine.Debug.Log("open "+openTime.ToString());
        UnityEngine.Debug.Log("close "+closeTime.ToString());
        UnityEngine.Debug.Log("now time " + Date.AddHours(-8));
        StartCoroutine(CheckInternetConnect((isConnected) =>
        {
            if (isConnected)
            {
                // Example: close at day 10 00:00 and an adjusted now of day 12 06:00 give 2.25
                // days, so the event ends; at day 11 00:00 the span is 1 day and it stays open.
                TimeSpan span = Date.AddHours(-8).Subtract(closeTime);
                if (span.TotalDays >= 2 || bossDie)
                {
                    endEvent = true;
                    if(_callBack != null)
                        _callBack();
                    if(_updateTime != null)
                    {
                        Debug.LogError(closeTime.AddDays(1).ToString());
                        Debug.LogError(Date.ToString());
                        _updateTime(closeTime.AddDays(1), Date, true);
                    }
                        
                }
                else
                {
                    if (_callBack != null)
                        _callBack();
                    if (_updateTime != null)
                        _updateTime(closeTime, Date, true);
                }
            }
            else
            {
                if (_updateTime != null)
                    _updateTime(new DateTime(), Date, false);
            }
        }));
    }

    /// <summary>
    /// Empties the loading stack so every WaitUntil on it passes, hides the loading box and shows a
    /// retry message.
    /// </summary>
    public void ErrorLoading()
    {
        stackLoading.Clear();
        Debug.LogError("Error loading");
        NotifyInfo.Instance.HideLoadingChatBox();
        NotifyInfo.Instance.SetInfo("Load data error, Please try again!", 0f);
    }

    public void ResetBossSpawn()
    {
        bossSpawned = false;
    }

    /// <summary>
    /// Updates only the name child of the player's entry on the current boss. It uses the same
    /// empty-id fallback as SubmitDamageBoss; with no id, nothing is written.
    /// </summary>
    public void SubmitNewName(string name)
    {
        string currentBoss = ((Boss)CurrentBoss).ToString();
        if (userID == string.Empty)
        {
            userID = SingletonParent<BackupManager>.instance.GetIdBackupRestore();
        }
        if (userID != string.Empty)
        {
            database.Child(BOSS_NODE).Child(currentBoss).Child(LIST_USERS).Child(userID).Child(NAME).SetValueAsync(name);
        }
        
    }

    /// <summary>
    /// Looks up the current boss's bonus table and adds the health bonus of the first car entry
    /// matching the equipped car model. The break means later matching entries are ignored.
    /// </summary>
    public void SetupBonusHealth()
    {
        TotalHealthBonus = 0;
        BonusEffectData bedata = bonusEffects[CurrentBoss];
        if (bedata.carBonus.Length > 0)
        {
            for (int i = 0; i < bedata.carBonus.Length; i++)
            {
                if (((int)bedata.carBonus[i].car) == CarModel.s_CurrentCarModel)
                {
                    TotalHealthBonus += bedata.carBonus[i].bonusHealth;
                    Debug.Log(string.Format("using car {0} gain bonus {1}% health", ((CarType)CarModel.s_CurrentCarModel), bedata.carBonus[i].bonusHealth));
                    break;
                }
            }
        }

        BattleManager.Instance.BonusHealthEffect = TotalHealthBonus;
    }

    public BonusEffectData GetCurrentBonusEffect()
    {
        return bonusEffects[CurrentBoss];
    }

    /// <summary>
    /// Adds the damage bonus of every drone entry whose type matches the left or right equipped
    /// drone, provided that drone's level is above zero. The sides are checked separately, so one
    /// entry can count twice: a 10 bonus for a type equipped on both sides gives 20.
    /// </summary>
    public void SetupBonusDamage()
    {
        TotalDamageBonus = 0;
        int leftDroneType = DataManager.s_Instance.GetCurrentDrone(DroneSide.Left);
        int rightDroneType = DataManager.s_Instance.GetCurrentDrone(DroneSide.Right);

        int leftDroneLevel = DataManager.s_Instance.GetDroneLevelByIndex(leftDroneType, DroneSide.Left);
        int rightDroneLevel = DataManager.s_Instance.GetDroneLevelByIndex(rightDroneType, DroneSide.Right);

        BonusEffectData bedata = bonusEffects[CurrentBoss];
        if (bedata.droneBonus.Length > 0)
        {
            for (int i = 0; i < bedata.droneBonus.Length; i++)
            {
                if ((int)bedata.droneBonus[i].drone == leftDroneType && leftDroneLevel > 0)
                {
                    TotalDamageBonus += bedata.droneBonus[i].bonusDamage;
                    Debug.Log(string.Format("using drone {0} at left side gain bonus {1}% damage", (DroneType)leftDroneType, bedata.droneBonus[i].bonusDamage));
                }

                if ((int)bedata.droneBonus[i].drone == rightDroneType && rightDroneLevel > 0)
                {
                    TotalDamageBonus += bedata.droneBonus[i].bonusDamage;
                    Debug.Log(string.Format("using drone {0} at right side gain bonus {1}% damage", (DroneType)rightDroneType, bedata.droneBonus[i].bonusDamage));
                }
            }
        }

        BattleManager.Instance.BonusDamageEffect = TotalDamageBonus;
    }

    /// <summary>
    /// Keeps a JSON list in PlayerPrefs of the bosses the player has submitted damage to. Each boss
    /// is appended at most once, and a new record is created when the stored string yields none.
    /// </summary>
    public void SetBossWasWar(Boss bossFight)
    {
        WorldBossSaveReward savebossReward = JsonUtility.FromJson<WorldBossSaveReward>(PlayerPrefs.GetString(KEY_FIGHT_BOSS));
        if (savebossReward != null)
        {
            if (!savebossReward.lstBossSave.Contains(bossFight))
            {
                savebossReward.lstBossSave.Add(bossFight);
                PlayerPrefs.SetString(KEY_FIGHT_BOSS, JsonUtility.ToJson(savebossReward));
            }
        }
        else
        {
            savebossReward = new WorldBossSaveReward();
            savebossReward.lstBossSave.Add(bossFight);
            PlayerPrefs.SetString(KEY_FIGHT_BOSS, JsonUtility.ToJson(savebossReward));
        }
    }

    /// <summary>
    /// Returns the saved boss list only when it has at least one entry. A missing record and an
    /// empty list both give null, which IEReloadData treats as settling on the current boss.
    /// </summary>
    public List<Boss> CheckRewardWasWarBoss()
    {
        WorldBossSaveReward savebossReward = JsonUtility.FromJson<WorldBossSaveReward>(PlayerPrefs.GetString(KEY_FIGHT_BOSS));
        if (savebossReward != null)
        {
            if (savebossReward.lstBossSave.Count > 0)
                return savebossReward.lstBossSave;
        }
        else
        {
            Debug.Log("Not have gift other boss");
        }
        return null;
    }

    /// <summary>
    /// Editor context-menu helper that empties the saved boss list but keeps the record.
    /// </summary>
    [ContextMenu("ClearRewardWasWar")]
    public void ClearRewardWasWar()
    {
        WorldBossSaveReward savebossReward = JsonUtility.FromJson<WorldBossSaveReward>(PlayerPrefs.GetString(KEY_FIGHT_BOSS));
        if (savebossReward != null)
        {
            savebossReward.lstBossSave.Clear();
            PlayerPrefs.SetString(KEY_FIGHT_BOSS, JsonUtility.ToJson(savebossReward));
        }
    }

    /// <summary>
    /// Writes the in-memory setup record back to BOSS_DATA, replacing what is stored there.
    /// </summary>
    private void SetupData()
    {
        database.Child(BOSS_NODE).Child(BOSS_SETUP_NODE).SetRawJsonValueAsync(JsonUtility.ToJson(worldBossDataContruct));
    }

    /// <summary>
    /// Returns a random test id from idplayer0 to idplayer9.
    /// </summary>
    public string GetIDTest()
    {
        string userIDTest = "idplayer" + UnityEngine.Random.Range(0, 10);
        Debug.Log("ID Test=" + userIDTest);
        return userIDTest;
    }

    /// <summary>
    /// Editor test helper: writes a fake player with a random id from userID0 to userID9 and damage
    /// below the current health. It then lowers boss health by the same amount through the
    /// transaction loop.
    /// </summary>
    [ContextMenu("Submit user testing")]
    public void SubmitUserTesting()
    {
        UserDamagedData userTesting = new UserDamagedData();
        userTesting.id = "userID" + UnityEngine.Random.Range(0, 10);
        userTesting.totalDamageDealed = UnityEngine.Random.Range(0, m_Boss.currentHeal);
        userTesting.totalPercentDamagedDealed = (float)((float)userTesting.totalDamageDealed / (float)m_Boss.totalHeal);
        database.Child(BOSS_NODE).Child(((Boss)CurrentBoss).ToString()).Child(LIST_USERS).Child(userTesting.id).SetRawJsonValueAsync(JsonUtility.ToJson(userTesting));

        SetBossWasWar((Boss)CurrentBoss);
        StartCoroutine(SingletonSingle<WorldBossController>.s_Instance.SubmitTransaction((int)userTesting.totalDamageDealed));

    }

    /// <summary>
    /// Editor test helper: writes the player's entry with damage ten above the current health, plus
    /// a last-hit timestamp. The transaction then leaves health at -10 (500 health taking 510
    /// damage), and the boss is marked dead locally.
    /// </summary>
    [ContextMenu("Submit boss die testing")]
    public void SubmitBossDieTesting()
    {
        Dictionary<string, object> timestampSubmit = new Dictionary<string, object>();
        timestampSubmit.Add(".sv", "timestamp");

        UserDamagedData userTesting = new UserDamagedData();
        userTesting.id = userID;
        userTesting.totalDamageDealed = m_Boss.currentHeal + 10;
        userTesting.totalPercentDamagedDealed = (float)((float)userTesting.totalDamageDealed / (float)m_Boss.totalHeal);
        database.Child(BOSS_NODE).Child(((Boss)CurrentBoss).ToString()).Child(LIST_USERS).Child(userTesting.id).SetRawJsonValueAsync(JsonUtility.ToJson(userTesting));

        database.Child(BOSS_NODE).Child(((Boss)CurrentBoss).ToString()).Child(LAST_HIT).Child(userTesting.id).Child(TIME).SetValueAsync(timestampSubmit);

        SetBossWasWar((Boss)CurrentBoss);

        StartCoroutine(SingletonSingle<WorldBossController>.s_Instance.SubmitTransaction((int)userTesting.totalDamageDealed));

        bossDie = true;
    }

}

/// <summary>
/// Member names are turned into database node names through ToString, so renaming one changes which
/// node is read, and the values also index the boss arrays. Limit comes after the real bosses and
/// is the starting value of bossReward in IEReloadData.
/// </summary>
public enum Boss
{
    Boss1,
    Boss2,
    Boss3,
    Boss4,
    Boss5,
    Limit,
}

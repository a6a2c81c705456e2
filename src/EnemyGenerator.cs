/*
 * Drives the battle's spawning of road enemies, trains, hazards, rockets, plane bombs, choppers
 * and the boss through Unity Invoke timers and coroutines. Init resets the counters and starts
 * three timer chains. SpawnWave repeats every 0.2 seconds, while ShowWarning and SpawnPlane each
 * reschedule themselves with a random delay drawn from ranges that player level shortens. Nearly
 * every position comes from the lane markers in SpawnPos, indexed 0 to 4. Spawned road enemies
 * stay in m_Enemies until DestroyEnemy removes them. The boss warning waits until that list, the
 * obstacle list and both train flags are clear.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UniRx;
using System.Linq;

public class EnemyGenerator : MonoBehaviour
{
    /// <summary>
    /// Interval of the SpawnWave tick; a wave fires once m_Counter reaches m_SpeedInitEnemies
    /// ticks, so 10 ticks make 2 seconds.
    /// </summary>
    public const float TIME_SPAWN_WAVE = 0.2f;
    /// <summary>
    /// Delay before the first SpawnPlane call after Init; later calls use the plane spawn range.
    /// </summary>
    public const float TIME_SPAWN_BOMB = 100f;
    /// <summary>
    /// Upper y bound for targets picked by GetNearEnemy in front mode.
    /// </summary>
    public const float WARNING_POS_Y = 3.5f;
    public const float TIME_DISPLAY_WARNING = 8f;
    public const float TIME_DISPLAY_ROCKET = 2f;
    /// <summary>
    /// Lane markers; the code indexes them 0 to 4, so at least five are needed.
    /// </summary>
    public List<GameObject> SpawnPos = new List<GameObject> ();
    /// <summary>
    /// Reversed copy of SpawnPos, rebuilt in every Init so SpawnHazard4Lanes can run from the other
    /// side.
    /// </summary>
    public List<GameObject> SpawnPosRevese = new List<GameObject> ();
    public PoolManager poolManager;
    public GameObject[] List_Spawn_pos_Chopper;

    //エネミー
    public PoolObject[] Enemies;
    public PoolObject[] SpecialCars;
    public PoolObject[] DangerousCars;

    [HideInInspector]
    public List <GameObject> m_Enemies = new List<GameObject> ();

    public int totalEnemyDestroy;
    public int totalBossDestroy;
    public int totalTrainDestroy;

    private List<GameObject> m_Obstacles = new List <GameObject> ();
    private List<GameObject> m_Explosion = new List <GameObject> ();

    private int m_WaveCounter;
    /// <summary>
    /// Ticks counted since the last wave.
    /// </summary>
    private int m_Counter;
    /// <summary>
    /// Cap on live Dualie or RocketTruck enemies, set from user level in Init.
    /// </summary>
    private int m_DangerousCarMax = 1;

    private bool m_InBoostSpeed;
    private bool m_HasHazards;

    private bool m_NeedSpawnBoss;

    [HideInInspector]
    public bool[] checkPos = new bool[5];
    public GameObject ObjPositionWarning;
    public GameObject Tutorial;
    public GameObject Remind_Boss;
    public bool Is_Spawn_Chopper = false;

    public EnemyBoss boss;

    public GameObject deleteCar;
    public GameObject[] limitPosition;

    public bool IsBossVisible {
        get;
        set;
    }

    public float BossScoreCount {
        get;
        set;
    }
    public int StyleEnemy {
        get;
        set;
    }

    public bool IsInitDangerousEnemy {
        get;
        set;
    }

    private int m_CountRocket = 0;

    private int m_CountHazard = 0;

    private int m_CountBomb = 0;

    /// <summary>
    /// Lane indices picked by the last GetRandomPos call, sorted ascending.
    /// </summary>
    private List<int> listIndexPos = new List <int> ();

    /// <summary>
    /// While true, SpawnBomb skips placing bombs; Init sets it for the first 3 seconds.
    /// </summary>
    private bool m_NeedIgnoreBomb = false;

    /// <summary>
    /// Toggle used by GetPos style 1 to alternate between lanes 1 and 3.
    /// </summary>
    private bool mFlagGetPos = false;

    private SoundManager mSoundManager_Instance;

    private static EnemyGenerator m_Instance;
    /// <summary>
    /// Number of 0.2-second ticks between waves; starts at 10, and UpSpeedInitEnemies lowers it to
    /// no less than 5.
    /// </summary>
    private int m_SpeedInitEnemies;
    /// <summary>
    /// Live count of dangerous cars, raised in SpawnEnemies and lowered through DangerousCarDied.
    /// </summary>
    private int m_CountEnemyDangerous;
    private int m_CountTrainInitCurrent = 0;
    /// <summary>
    /// SpawnTrain waits this many skipped waves before placing a train.
    /// </summary>
    private int m_CountTrainInit = 10;

    /// <summary>
    /// Set while a train occupies the left or right outer lane; either flag blocks hazards and the
    /// boss warning and sends a new train to the other side.
    /// </summary>
    public bool existTrainLeft;
    public bool existTrainRight;

    private int m_UserLevel;

    /// <summary>
    /// Random delay ranges in seconds for ShowWarning, SpawnPlane and SpawnChopperEnemies; Init
    /// lowers each by 0.3 per five player levels.
    /// </summary>
    private float m_Obstacle_Spawn_Min = 6f;
    private float m_Obstacle_Spawn_Max = 12f;
    private float m_Plane_Spawn_Min = 14f;
    private float m_Plane_Spawn_Max = 28f;
    private float m_Chopper_Spawn_Min = 30f;
    private float m_Chopper_Spawn_Max = 48f;
    /// <summary>
    /// Vertical gap between staggered hazards in the multi-lane patterns.
    /// </summary>
    private float m_Distancebetween2obstace = 2.5f;
    public int enemyLevelbyPlayerLevel = 9;
    public int enemyLevelbyDistance = 2500;
    public int maxEnemyLevel = 5;

    public PanelBossWarning panelBossWarning;
    public static EnemyGenerator Instance {
        get {
            return m_Instance;
        }
    }

    /// <summary>
    /// The last instance to wake becomes the static Instance used by other scripts.
    /// </summary>
    void Awake () {
        m_Instance = this;
    }

    void OnDisable () {
        CancelInvoke ();
    }

    /// <summary>
    /// Stops every pending Invoke timer and coroutine of this component, which ends the spawn
    /// chains until Init runs again.
    /// </summary>
    public void RestartAll () {
        CancelInvoke ();
        StopAllCoroutines ();
    }

    public void ResetGame () {
        RestartAll ();
        Tutorial.SetActive (true);
        panelBossWarning.gameObject.SetActive(false);
    }

    /// <summary>
    /// World boss battles return here before any timer starts or any state resets.
    /// </summary>
    public void Init () {
        if (BattleManager.Instance.WorldBoss) {
            return;
        }
        
        Invoke ("ShowWarning", TIME_DISPLAY_WARNING);
        InvokeRepeating ("SpawnWave", 0f, TIME_SPAWN_WAVE);
        Invoke ("SpawnPlane", TIME_SPAWN_BOMB);

        m_Counter = 0;
        m_CountHazard = 0;
        m_WaveCounter = 0;
        m_InBoostSpeed = false;
        m_HasHazards = false;

        m_Enemies.Clear ();
        m_Obstacles.Clear ();
        m_Explosion.Clear ();
        IsBossVisible = false;
        m_NeedSpawnBoss = false;

        BossScoreCount = Profile.Instance.CountBoss;
        mFlagGetPos = false;
        m_NeedIgnoreBomb = true;
        // Bombs due within the first 3 seconds are skipped by SpawnBomb.
        Invoke ("DisbaleIgnoreBomb", 3f);
        // Rocket and bomb counts start at 1 and grow by one per Plus call to at most 5.
        m_CountRocket = 1;
        m_CountBomb = 1;

        m_SpeedInitEnemies = 10;
        StyleEnemy = 2;
        m_CountEnemyDangerous = 0;
        IsInitDangerousEnemy = false;
        Is_Spawn_Chopper = false;
        SpawnPosRevese = new List<GameObject>(SpawnPos);
        SpawnPosRevese.Reverse();
                
        var exp = (int)BattleManager.m_Instance.playerInfo.experience;
        m_UserLevel = BattleManager.m_Instance.getPlayerLvlbyExp(exp);

        // Example: user level 23 gives factor 4, so obstacles come every 4.8 to 10.8 seconds; the
        // factor stops at 10, a reduction of 3 seconds.
        int factorPlusLevel = Mathf.FloorToInt(m_UserLevel / 5);
        factorPlusLevel = Mathf.Min(10, factorPlusLevel);

        m_Obstacle_Spawn_Min = 6f - (factorPlusLevel * 0.3f);
        m_Obstacle_Spawn_Max = 12f - (factorPlusLevel * 0.3f);
        m_Plane_Spawn_Min = 14f - (factorPlusLevel * 0.3f);
        m_Plane_Spawn_Max = 28f - (factorPlusLevel * 0.3f);
        m_Chopper_Spawn_Min = 30f - (factorPlusLevel * 0.3f);
        m_Chopper_Spawn_Max = 48f - (factorPlusLevel * 0.3f);

        // Example: level 32 allows 2 dangerous cars at once, any level below 15 allows none, and
        // the cap is 5.
        m_DangerousCarMax = Mathf.FloorToInt(m_UserLevel / 15);
        m_DangerousCarMax = Mathf.Min(5, m_DangerousCarMax);

        existTrainLeft = false;
        existTrainRight = false;
    }

    void Start()
    {
        mSoundManager_Instance = SoundManager.Instance;
    }

    //距離をチェックする
    public void CheckDistance () {
        // Immortal mode keeps the boss from being queued; once it is queued, SpawnWave stops
        // adding enemies so the road can empty.
        if (!PlayerController.Instance.IsImmortalMode () && !m_NeedSpawnBoss && BossScoreCount > Profile.Instance.DistanceShowBoss) {
            m_NeedSpawnBoss = true;
        }

        // Called on every check, so a queued boss appears as soon as the road becomes clear.
        ShowWarningBoss ();
    }

    //ボス出現告知パネルを表出
    private void ShowWarningBoss () {
        // All blockers must be gone; both flags change before the 5-second delay, so the warning
        // cannot repeat.
        if (m_NeedSpawnBoss && m_Enemies.Count == 0 && m_Obstacles.Count == 0 && !existTrainLeft && !existTrainRight && !IsBossVisible) {
            SoundManager.Instance.PlayMusic(SoundType.BgMusicBattleBoss);
            panelBossWarning.gameObject.SetActive(true);
            panelBossWarning.Init(DataManager.s_Instance.GetCurrentBossByUserLevel(m_UserLevel), false);
            Invoke ("SpawnBoss", 5f);
            m_NeedSpawnBoss = false;
            IsBossVisible = true;
            BossScoreCount = 0;
        }
    }

    private void SpawnBoss () {
        var bossId = DataManager.s_Instance.GetCurrentBossByUserLevel(m_UserLevel);
        var bossLevel = DataManager.s_Instance.bossStatus.bossInfo[bossId].currentLevel; 
        // The boss spawns orthographicSize + 2 units up, above the top edge when the camera is
        // centred at y 0.
        float offset = Camera.main.orthographicSize;
        Vector3 pos = new Vector3 (0f, offset + 2f, 0f);
        // Relies on the boss pool entries following Boss1 in id order.
        PoolObject bossPoolObject = (PoolObject)(PoolObject.Boss1 + bossId);
        GameObject boss = poolManager.GetFreeObject (bossPoolObject, pos);
        this.boss = boss.GetComponentInChildren<EnemyBoss> ();
        this.boss.Init(bossLevel,0);
    }
    public GameObject chopper;
    //飛行機の設置
    private void SpawnPlane () {
        // Rescheduled first, so the chain keeps running even while a speed boost skips this round.
        Invoke ("SpawnPlane", Random.Range (m_Plane_Spawn_Min, m_Plane_Spawn_Max));

        if (m_InBoostSpeed) {
            return;
        }

        // Half the time a single bomb falls at the player's position; otherwise a plane crosses
        // lane 2 and drops m_CountBomb bombs, and then the count grows.
        int randomBomb = Random.Range (0, 2);

        if (randomBomb == 0) {
            StartCoroutine (SpawnBomb (Get_Pos_Near_Player (), 0));
        } else {
            var countBomb = Random.Range (1, 4); //1, 2, 3
            mSoundManager_Instance.PlayOnShoot (SoundType.Plane);

            Vector3 randPos = SpawnPos[2].transform.position;
            //.. aircraft    
            poolManager.GetFreeObject (PoolObject.Plane, randPos);

            // Bomb i drops after i + 1 seconds, at a lane chosen by GetPos from countBomb and i.
            for (int i = 0; i < m_CountBomb; i++) {
                StartCoroutine (SpawnBombs (i, countBomb));
            }
            PlusBomb ();
        }
    }

    //飛行機から落ちる爆弾
    IEnumerator SpawnBombs (float TimeWait, int StyleSpawn) {
        // TimeWait doubles as the bomb's index, and its integer form picks the lane.
        yield return new WaitForSeconds (TimeWait + 1f);
        int count = 1;

        GameObject ObjPosition = GetPos (StyleSpawn, (int) TimeWait);

        // Bombs land at the player's current y, in the chosen lane's x.
        var y = PlayerController.Instance.GetPosition().y;

        for (int i = 0; i < count; i++) {
            Vector3 randPos = ObjPosition.transform.position;
            randPos.y = y;
            float delay = 0f;
            StartCoroutine (SpawnBomb (randPos, delay));
        }
    }

    IEnumerator SpawnBomb (Vector3 pos, float delay) {
        yield return new WaitForSeconds (delay);

        // Checked after the delay, so a bomb is skipped only if the ignore window is still open
        // when it is due.
        if (!m_NeedIgnoreBomb) {
            SoundManager.Instance.PlayOnShoot (SoundType.BombFall);
            poolManager.GetFreeObject (PoolObject.Bomb, pos);
        }
    }

    /// <summary>
    /// Pattern rows fire rate seconds apart and each 1 marks a lane. With rate 1, lanes 0, 2 and 4
    /// fire at once, lanes 1 and 3 one second later, and lane 2 after two seconds.
    /// </summary>
    public void BossCruiserSpawnBombs (float rate = 1f) {
        float y = PlayerController.Instance.GetPosition().y;
        int[,] pattern = new int[,] { { 1, 0, 1, 0, 1 }, { 0, 1, 0, 1, 0 }, { 0, 0, 1, 0, 0 } };
        float delay = 0f;
        for (int row = 0; row < pattern.GetLength (0); row++) {
            for (int lane = 0; lane < pattern.GetLength (1); lane++) {
                if (pattern[row, lane] == 1) {
                    Vector3 pos = SpawnPos[lane].transform.position;
                    pos.y = y;
                    StartCoroutine (SpawnBomb (pos, delay));
                }
            }
            delay += rate;
        }
    }

    private void DisbaleIgnoreBomb () {
        m_NeedIgnoreBomb = false;
    }

    //爆弾の数をプラスする
    private void PlusBomb () {
        // The count stops growing once it is above 4, so it tops out at 5.
        if (m_CountBomb > 4) {
            return;
        }
        m_CountBomb += 1;
    }

    //警告を表示する
    private void ShowWarning () {
        // Rescheduled before any check, so the chain never stops on its own.
        Invoke ("ShowWarning", Random.Range (m_Obstacle_Spawn_Min, m_Obstacle_Spawn_Max));

        if (m_HasHazards) {
            return;
        }

        // Hazards need a coin flip and no boss or train; otherwise rockets come in one of three
        // styles.
        if (Random.Range(0,2) == 0 && !IsBossVisible && !existTrainLeft && !existTrainRight) {
            SpawnHazards ();
        } else {
            m_ListPosRocket.Clear ();

            int countRocket;
            int styleSpawn = Random.Range (1, 4); //1, 2, 3 

            if (styleSpawn == 1) {
                // Style 1 fires all rockets together. Random.Range on ints excludes the maximum,
                // so m_CountRocket 5 gives 3 or 4, while counts of 1 and 3 give 1 and 3.
                countRocket = Random.Range (m_CountRocket >= 3 ? Random.Range (3, 4) : 1, m_CountRocket);
            } else if (styleSpawn == 2) {
                // Style 2 picks 1 to m_CountRocket rockets that fire one second apart.
                countRocket = Random.Range (1, m_CountRocket + 1);
            } else {
                // Style 3 is a single rocket that tracks the player.
                countRocket = 1;
            }

            // SpawnRockets reads m_ListPosRocket again two seconds later.
            m_ListPosRocket = GetRandomPos (countRocket);

            for (int j = 0; j < countRocket; j++) {
                Vector3 randPos = m_ListPosRocket[j].transform.position;
                if (styleSpawn == 1) {
                    StartCoroutine (ShowSpriteWarning (0f, randPos));
                } else if (styleSpawn == 2) {
                    // Warning j shows j seconds in, matching the rocket order in
                    // SpawnRocketsOrder.
                    StartCoroutine (ShowSpriteWarning (j, randPos));
                } else {
                    StartCoroutine (RocketTarget ());
                    // Returns before SpawnRockets, since RocketTarget fires its own rocket.
                    return;
                }
            }
            StartCoroutine (SpawnRockets (TIME_DISPLAY_ROCKET, styleSpawn));
        }
    }

    IEnumerator ShowSpriteWarning (float TimeWait, Vector3 pos) {
        yield return new WaitForSeconds (TimeWait);
        SoundManager.Instance.PlayOnShoot (SoundType.Warning);
        // Warnings keep the lane's x but sit at the fixed y of ObjPositionWarning.
        Vector2 posWarning = new Vector2 (pos.x, ObjPositionWarning.transform.position.y);
        poolManager.GetFreeObject (PoolObject.ObstacleWarning, posWarning);
    }

    IEnumerator SpawnRockets (float TimeWait, int StyleSpawn) {
        yield return new WaitForSeconds (TimeWait);
        if (StyleSpawn == 1) {
            mSoundManager_Instance.PlayOnShoot (SoundType.Rocket);
        }

        // Style 1 fires every rocket now under one sound; otherwise rocket i fires i seconds
        // later, each with its own sound.
        for (int i = 0; i < m_ListPosRocket.Count; i++) {
            Vector3 pos = m_ListPosRocket[i].transform.position;
            if (StyleSpawn == 1) {
                SpawnAllRockets (pos);
            } else {
                StartCoroutine (SpawnRocketsOrder (i, pos));
            }
        }

    }
    //同時に発射
    void SpawnAllRockets (Vector3 PosIn) {
        GameObject rocket = poolManager.GetFreeObject (PoolObject.Rocket, PosIn);
        rocket.transform.position = PosIn;
        // Both fire paths pass 3.1 to Obstacle.Init.
        rocket.GetComponent<Obstacle> ().Init (3.1f);
    }

    IEnumerator SpawnRocketsOrder (float TimeWait, Vector3 posIn) {
        yield return new WaitForSeconds (TimeWait);
        mSoundManager_Instance.PlayOnShoot (SoundType.Rocket);
        GameObject rocket = poolManager.GetFreeObject (PoolObject.Rocket, posIn);

        rocket.transform.position = posIn;
        rocket.GetComponent<Obstacle> ().Init (3.1f);
    }

    IEnumerator RocketTarget () {
        SoundManager.Instance.PlayOnShoot (SoundType.Warning);
        Vector3 PosPlayer = PlayerController.Instance.transform.position;
        Vector3 PosTarget = new Vector3 (PosPlayer.x, ObjPositionWarning.transform.position.y, 0f);

        GameObject Obj_Warning = poolManager.GetFreeObject (PoolObject.ObstacleWarning, PosTarget);

        // The marker starts at the player's x and chases it at 2 units per second until one second
        // before its timeToLive ends. The rocket then fires from where the marker stopped, 1.5
        // seconds later.
        float TimeCountDown = Obj_Warning.GetComponent<TimeToLive> ().timeToLive - 1f;
        while (TimeCountDown >= 0f) {
            TimeCountDown -= Time.deltaTime;
            PosPlayer = PlayerController.Instance.transform.position;
            PosTarget = new Vector3 (PosPlayer.x, ObjPositionWarning.transform.position.y, 0f);
            Obj_Warning.transform.position = Vector3.MoveTowards (Obj_Warning.transform.position, PosTarget, 2f * Time.deltaTime);
            yield return new WaitForEndOfFrame ();
        }

        StartCoroutine (SpawnRocketsOrder (1.5f, Obj_Warning.transform.position));

    }

    ////ロケットの数をプラスする
    public void PlusNumberRocket () {
        // Same cap of 5 as the bomb count.
        if (m_CountRocket > 4) {
            return;
        }
        m_CountRocket += 1;
    }

    //Hazard : 危険 
    private void SpawnHazards () {
        if (m_HasHazards || m_InBoostSpeed) {
            return;
        }

        // Random.Range(1, 5) picks one of four patterns with equal chance.
        int styleCreateHazard = Random.Range (1, 5); // 1, 2, 3, 4
        if (styleCreateHazard == 1) {
            SpawnHazardsRandom ();
        } else if (styleCreateHazard == 2) {
            SpawnHazards4Lane ();
        } else if (styleCreateHazard == 3) {
            SpawnHazardNear ();
        } else if (styleCreateHazard == 4) {
            SpawnHazards3Lane ();
        }
    }

    /// <summary>
    /// The obstacle appears distance units above pos and lasts 12 seconds; the wait argument is not
    /// read.
    /// </summary>
    IEnumerator SpawnHazardObject (float TimeWait, Vector3 pos, float distance = 23f) {
        GameObject hazard = poolManager.GetFreeObject (PoolObject.RoadObstacle, new Vector3(pos.x, pos.y + distance, pos.z));
        hazard.GetComponent<TimeToLive> ().timeToLive = 12f;
        hazard.GetComponent<TimeToLive> ().realTime = 12f;
        yield return null;
    }

    void SpawnHazardsRandom () {
        // The count range follows m_CountHazard, which PlusNumberHazard grows to at most 5; the
        // chosen lanes are distinct.
        var numberHazard = Random.Range (m_CountHazard >= 3 ? Random.Range (3, 4) : 1, m_CountHazard);
        List <GameObject> listPos = GetRandomPos (numberHazard);
        for (int i = 0; i < numberHazard; i++) {
            var pos = listPos[i].transform.position;
            MainThreadDispatcher.StartUpdateMicroCoroutine(SpawnHazardObject(0f, pos, 23f));
        }
    }

    /// <summary>
    /// Spawns the hazards 4 lane.
    /// </summary>
    void SpawnHazards4Lane () {
        int StyleRandom = Random.Range (0, 2);

        if (StyleRandom > 0) {
            SpawnHazard4Lanes (SpawnPosRevese);
        } else {
            SpawnHazard4Lanes (SpawnPos);
        }
    }

    /// <summary>
    /// Covers every lane in the list but its last, setting lane i at 23 + 2.5 × i units up, so i =
    /// 3 sits at 30.5. From SpawnPos lane 4 stays open, and from the reversed list lane 0.
    /// </summary>
    void SpawnHazard4Lanes (List <GameObject> SpawnPos) {
        for (int i = 0; i < SpawnPos.Count - 1; i++) {

            Vector3 randPos = SpawnPos[i].transform.position;
            MainThreadDispatcher.StartUpdateMicroCoroutine(SpawnHazardObject(0f, randPos, 23f + (i * m_Distancebetween2obstace)));
        }
    }

    void SpawnHazardNear () {
        
        MainThreadDispatcher.StartUpdateMicroCoroutine(SpawnHazardObject(0f, Get_Pos_Near_Player(), 23f));
    }

    void SpawnHazards3Lane () {

        int StyleRandom = Random.Range (0, 2); // 0, 1
        int StyleHazard = Random.Range (0, 3); // 0, 1, 2

        // Three neighbouring lanes from StyleHazard, with odd lanes shifted 2.5 up or down.
        // Example: StyleHazard 1 with StyleRandom 0 puts lanes 1 and 3 at 25.5 and lane 2 at 23.
        for (int i = StyleHazard; i < (StyleHazard + 3); i++) {
            Vector3 randPos = SpawnPos[i].transform.position;

            if (StyleRandom == 0) {
                MainThreadDispatcher.StartUpdateMicroCoroutine(SpawnHazardObject(0f, randPos, 23f + ((i % 2) * m_Distancebetween2obstace)));
            } else {
                MainThreadDispatcher.StartUpdateMicroCoroutine(SpawnHazardObject(0f, randPos, 23f - ((i % 2) * m_Distancebetween2obstace)));
            }
        }
    }

    List <GameObject> m_ListPosRocket = new List <GameObject> ();

    /// <summary>
    /// Draws count distinct lane indices from 0 to 4 without replacement, sorts them and maps them
    /// to SpawnPos, so count must not exceed 5. The indices also stay in listIndexPos.
    /// </summary>
    private List <GameObject> GetRandomPos (int count) {

        listIndexPos.Clear ();
        List <GameObject> ListPos = new List <GameObject> ();
        int[] number = new int [ ] { 0, 1, 2, 3, 4 };
        List <int> listNumber = new List <int> (number);
        int randNumber;

        int i;
        for (i = 0; i < count; i++) {
            randNumber = Random.Range (0, listNumber.Count);
            listIndexPos.Add (listNumber[randNumber]);
            listNumber.Remove (listNumber[randNumber]);
        }

        listIndexPos.Sort ();

        List <int> indexPos = new List<int>(listIndexPos);
        for (i = 0; i < indexPos.Count; i++) {
            ListPos.Add (SpawnPos[indexPos[i]]);
        }

        return ListPos;
    }

    //initの際の
    public Vector3 GetPosRandomInit (int indexPos) {
        return SpawnPos[indexPos].transform.position;
    }

    /// <summary>
    /// Style 1 alternates lanes 3 and 1 on each call, style 2 uses PositionIndex, and any other
    /// style mirrors it, so index 0 maps to lane 4.
    /// </summary>
    GameObject GetPos (int Style, int PositionIndex) {
        if (Style == 1) {
            if (mFlagGetPos) {
                mFlagGetPos = false;
                return SpawnPos[1];
            } else {
                mFlagGetPos = true;
                return SpawnPos[3];
            }
        } else if (Style == 2) {
            return SpawnPos[PositionIndex];
        } else {
            return SpawnPos[Mathf.Abs (PositionIndex - 4)];
        }
    }

    ////スポーンをする
    void SpawnWave () {
        // No waves while a boss is queued or shown.
        if (IsBossVisible || m_NeedSpawnBoss) {
            return;
        }
        m_Counter += 1;
        // After 16 waves one tick resets the wave counter without spawning; m_Counter stays high,
        // so the next tick spawns. Immortal mode spawns on every tick.
        if (m_WaveCounter > 15) {
            m_WaveCounter = 0;
        } else if (PlayerController.Instance.IsImmortalMode () || m_Counter >= m_SpeedInitEnemies) {
            SpawnEnemies ();
            SpawnTrain ();
            m_Counter = 0;
            m_WaveCounter += 1;
        }
    }

    ////危険物の数をプラスする
    public void PlusNumberHazard () {
        if (m_CountHazard > 4) {
            return;
        }
        m_CountHazard += 1;
    }

    //プレイヤーに近いパネルの位置に行く
    Vector3 Get_Pos_Near_Player () {
        List<float> ListDistance;
        Vector3 PosPlayerTemp;
        ListDistance = new List<float> ();

        for (int i = 0; i < SpawnPos.Count; i++) {
            PosPlayerTemp = new Vector3 (SpawnPos[i].transform.position.x, PlayerController.Instance.transform.position.y, SpawnPos[i].transform.position.z);
            float distance = Vector3.Distance (PosPlayerTemp, PlayerController.Instance.GetPosition());
            ListDistance.Add (distance);
        }

        List<float> ListDistanceSort = new List<float> (ListDistance);
        ListDistanceSort.Sort ();

        // Returns the player's transform position, so bombs and hazards that use it target the
        // player's current spot.
        return PlayerController.Instance.transform.position;
    }

    public void DangerousCarDied() {
        m_CountEnemyDangerous -= 1;
    }

    void SpawnEnemies () {
        Debug.LogError("spawn enemy");
        // One to three enemies, each in a distinct lane with up to 1 unit of random y offset.
        int numberEnemy = Random.Range (1, 4);
        bool specialChanceSpawn = false;
        // Only wave 10 qualifies, since the wave counter resets after 16; that wave's first enemy
        // becomes a special car.
        if (m_WaveCounter > 0 && m_WaveCounter % 10 == 0) {
            specialChanceSpawn = true;
        }

        var list = GetRandomPos (numberEnemy);

        for (int i = 0; i < numberEnemy; i++) {
            Vector3 spawnPos = list[i].transform.position;

            var exY = Random.Range(-1f, 1f);
            Vector3 randomYPos = new Vector3(0f, exY, 0f);
            spawnPos += randomYPos;

            // StyleEnemy limits picks to the first entries of Enemies.
            PoolObject random = Enemies[Random.Range (0, StyleEnemy)];
            if (specialChanceSpawn) {
                specialChanceSpawn = false;
                random = SpecialCars[Random.Range (0, SpecialCars.Length)];
            }

            // Once the dangerous cap is reached, the pick is redrawn from the first five Enemies
            // entries.
            if (random == PoolObject.Dualie || random == PoolObject.RocketTruck) {
                if (m_CountEnemyDangerous >= m_DangerousCarMax) {
                    Debug.Log("Limited EnemyDangerous");
                    random = Enemies[Random.Range (0, 5)];
                } else {
                    m_CountEnemyDangerous += 1;
                }
            }

            //EnemyLevelをenemyに渡してあげる
            GameObject enemy = poolManager.GetFreeObject (random, spawnPos, true, false);

            // Pool requests can fail; only a returned enemy gets a level, joins m_Enemies and is
            // frozen if the battle is frozen.
            if (enemy != null) {
                enemy.GetComponent<Enemy>().Init(GetEnemyLevel());
                m_Enemies.Add (enemy);

                if (BattleManager.Instance.isFreezed) {
                    FreezeEnemy(enemy.GetComponent<Enemy>());
                }
            }
        }
    }

    ////列車の生成を行う
    void SpawnTrain () {
        if (BattleManager.m_Instance.CurrentRoadColor != RoadEnum.TrainRail) {
            return;
        }

        if (existTrainLeft == true && existTrainRight == true) {
            return;
        }

        // The counter climbs by one per call, and a train spawns on the call after it reaches 10,
        // so every eleventh wave on a train road.
        if (m_CountTrainInitCurrent >= m_CountTrainInit) 
        {
            m_CountTrainInitCurrent = 0;
            var numberSpawn = Random.Range (0, 2); //0,1
            // A random side is tried first; if it is taken, the train uses the other outer lane,
            // lane 0 for left and lane 4 for right.
            if (numberSpawn == 0) {
                if (existTrainLeft) {
                    existTrainRight = true;
                    InitTrain (SpawnPos [4].transform.position);
                } else {
                    existTrainLeft = true;
                    InitTrain (SpawnPos [0].transform.position);
                }
            } else if (numberSpawn == 1) {
                if (existTrainRight) {
                    existTrainLeft = true;
                    InitTrain (SpawnPos [0].transform.position);
                } else {
                    existTrainRight = true;
                    InitTrain (SpawnPos [4].transform.position);
                }
            }
        } else {
            m_CountTrainInitCurrent += 1;
        }
    }

    void InitTrain(Vector3 posInit) 
    {
        GameObject warning = PoolManager.Instance.GetFreeObjectById (PoolObject.ObstacleWarning);
        // The warning sits at the player's y in the train's lane, while the train itself starts at
        // y -10.67.
        warning.transform.position = new Vector3 (posInit.x, PlayerController.Instance.GetPosition().y, 0f);
        warning.SetActive (true);
        GameObject train = PoolManager.Instance.GetFreeObjectById (PoolObject.Train);
        train.GetComponent<Train> ().InitDataTrain (GetEnemyLevel());
        train.transform.position = new Vector3 (posInit.x, -10.67f, 0f);
        train.SetActive (true);
    }

    #region Check Enemy Dangerous
    public void EnablePosEnemyDangerous () {
        IsInitDangerousEnemy = true;
        deleteCar.SetActive (false);
    }
    #endregion
    #region Up Level Enemy
    /// <summary>
    /// Widens the enemy pick range by one type, up to Enemies.Length.
    /// </summary>
    public void UpLevelStyleEnemies () {
        StyleEnemy += 1;
        if (StyleEnemy > Enemies.Length) {
            StyleEnemy = Enemies.Length;
            return;
        }
    }
    #endregion
    public void SpawnChopperEnemies () {
        // Cancelling first keeps a single pending chain, whether the call comes from outside or
        // from its own Invoke; during a boss it stops without rescheduling.
        CancelInvoke ("SpawnChopperEnemies");
        if (IsBossVisible) {
            return;
        }

        int randomChopper = Random.Range (0, 2);
        //Chopper
        if (randomChopper == 0) {
            chopper = poolManager.GetFreeObject (PoolObject.ChopperLeft, new Vector3 (-4f, 0.5f, 0f));
        } else {
            chopper = poolManager.GetFreeObject (PoolObject.ChopperRight, new Vector3 (4f, 0.5f, 0f));
        }
        chopper.GetComponent<Chopper> ().Init (GetEnemyLevel());

        Invoke ("SpawnChopperEnemies", Random.Range (m_Chopper_Spawn_Min, m_Chopper_Spawn_Max));
    }

    /// <summary>
    /// Lowers the dangerous count for Dualie and ArmyTruck types before the object is deactivated.
    /// </summary>
    public void DestroyEnemy (GameObject enemy) {
        totalEnemyDestroy++;
        m_Enemies.Remove (enemy);

        Enemy enemyObj = enemy.GetComponent<Enemy> ();
        if (enemyObj) {
            if(enemyObj.Type == EnemyType.Dualie || enemyObj.Type == EnemyType.ArmyTruck)
            {
                DangerousCarDied ();
            }
        }

        enemy.SetActive (false);
    }

    public void DestroyObstacle (GameObject obstacle) {
        m_Obstacles.Remove (obstacle);
        obstacle.SetActive (false);
    }

    public void DestroyExplosion (GameObject explosion) {
        m_Explosion.Remove (explosion);
        explosion.SetActive (false);
    }

    /// <summary>
    /// With no argument, every tracked enemy slows and gets a FreezeEffect aimed at it.
    /// </summary>
    public void FreezeEnemy (Enemy specificEnemy = null) {
        if (specificEnemy) {
            specificEnemy.IncreaseSpeedFreeze ();
            FreezeEffect temp = poolManager.GetFreeObject (PoolObject.FreezeEffect, specificEnemy.transform.position).GetComponent<FreezeEffect> ();
            temp.target = specificEnemy;
        } else {
            foreach (GameObject enemy in m_Enemies) {
                enemy.GetComponent<Enemy> ().IncreaseSpeedFreeze ();
                FreezeEffect temp = poolManager.GetFreeObject (PoolObject.FreezeEffect, enemy.transform.position).GetComponent<FreezeEffect> ();
                temp.target = enemy.GetComponent<Enemy> ();
            }
        }
    }

    //敵をブーストする
    public void IncreaseEnemiesSpeed (bool isFreeze = false) {
        // The flag makes repeated calls do nothing until DecreaseEnemiesSpeed; only enemies and
        // explosions tracked at call time change.
        if (m_InBoostSpeed) {
            return;
        }
        m_InBoostSpeed = true;

        foreach (GameObject enemy in m_Enemies) {
            enemy.GetComponent<Enemy> ().IncreaseSpeed ();
            if (isFreeze) {
                Debug.LogError("freezeee");
                poolManager.GetFreeObject (PoolObject.FreezeEffect, enemy.transform.position);
            }
        }
        foreach (GameObject explosion in m_Explosion) {
            explosion.GetComponent<TimeToLive> ().IncreaseSpeed ();
        }
    }

    public void DecreaseEnemiesSpeed () {
        m_InBoostSpeed = false;
        foreach (GameObject enemy in m_Enemies) {
            enemy.GetComponent<Enemy> ().DecreaseSpeed ();
        }
        foreach (GameObject explosion in m_Explosion) {
            explosion.GetComponent<TimeToLive>().DecreaseEnemiesSpeed();
        }
    }

    /// <summary>
    /// Level is upgrade level / 9 plus score / 2500, clamped to 1..5; upgrade 18 and score 5000
    /// give 2 + 2 = 4.
    /// </summary>
    private int GetEnemyLevel() {
        var levelByUserLevel = Mathf.RoundToInt(BattleManager.m_Instance.GetPlayerUpgradeLevel() / enemyLevelbyPlayerLevel);
        var levelByScore = Mathf.RoundToInt(BattleManager.m_Instance.playerInfo.score / enemyLevelbyDistance) + levelByUserLevel; 
        levelByScore = Mathf.Max(levelByScore, 1);
        levelByScore = Mathf.Min(levelByScore, maxEnemyLevel);
        return levelByScore;
    }

    public void AddExplosionToList (GameObject ObjIn) {
        m_Explosion.Add (ObjIn);
    }

    public void UpSpeedInitEnemies () {
        // Floor of 5 ticks, which is one wave each second.
        if (m_SpeedInitEnemies <= 5) {
            return;
        }
        m_SpeedInitEnemies--;
    }

    public void InitGate () {
        poolManager.GetFreeObject (PoolObject.Gate, Vector3.up * 6);
    }

    /// <summary>
    /// Resets and saves the distance counter, pushes the next boss distance up by
    /// GameConfig.DistanceShowBoss to at most its maximum, saves it and moves to the next boss.
    /// </summary>
    public void SaveLevelBoss () {
        BossScoreCount = 0;

        Profile.Instance.Save ("CountBoss", BossScoreCount);

        Profile.Instance.DistanceShowBoss += GameConfig.DistanceShowBoss;

        Profile.Instance.DistanceShowBoss = Mathf.Min ((float) GameConfig.DistanceShowBossMax, Profile.Instance.DistanceShowBoss);

        Profile.Instance.Save ("DistanceShowBoss", Profile.Instance.DistanceShowBoss);

        DataManager.s_Instance.GoNextBoss();
    }

    public void Save_Distance_Count_Boss () {
        Profile.Instance.Save ("CountBoss", BossScoreCount);
    }

    /// <summary>
    /// A visible boss comes first, then an active chopper; otherwise the nearest listed enemy
    /// within 9999 units that passes the filter.
    /// </summary>
    public GameObject GetNearEnemy (Vector3 pos, bool isFront = false) {
        
        if (boss && boss.gameObject.activeInHierarchy) {
            return boss.gameObject;
        } else if (chopper && chopper.activeSelf) {
            return chopper.gameObject;
        } else if (m_Enemies.Count == 0) {
            return null;
        }
        float lastDistance = 9999;
        GameObject result = null;

        foreach (GameObject enemy in m_Enemies) {
            // Front mode keeps only enemies above pos whose y is between 0 and WARNING_POS_Y.
            if (isFront) {
                if (enemy.activeInHierarchy) {
                    if (enemy.transform.position.y > pos.y)
                        if (enemy.transform.position.y > 0f)
                            if (enemy.transform.position.y < WARNING_POS_Y)
                            {
                                float distance = Vector3.Distance(enemy.transform.position, pos);
                                if (distance < lastDistance)
                                {
                                    lastDistance = distance;
                                    result = enemy;
                                }
                            }
                }
            } else {
                if (enemy.activeInHierarchy) {
                    // Otherwise, enemies up to 0.5 below pos still count.
                    if(enemy.transform.position.y >= pos.y - 0.5f) {
                        float distance = Vector3.Distance (enemy.transform.position, pos);
                        if (distance < lastDistance) {
                            lastDistance = distance;
                            result = enemy;
                        }
                    }
                }
            }
        }

        return result;
    }
}

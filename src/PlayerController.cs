/*
 * Controls the player car during a run: each frame Update advances the distance score, the car's
 * timed special ability and the score multiplier, then reads the pointer to steer the car, move it
 * between two heights and fire pooled bullets every 0.1 seconds. Health, shield stacks and
 * invulnerability decide how trigger and collision hits become SubHealth and then Die, which hides
 * the car and opens the save-me and game-over panels after 1.5 seconds. Pickups and boosters go
 * through ProcessReceivePickUp and PickUpActive, which change coin ratio, multiplier, magnet,
 * double shot, nitro or health and start Invoke or frame timers that undo them. Init must run
 * after Start has picked the car model, because health and bullet damage are scaled by that
 * model's slots; Reset, ReplayGame and Save_Me reuse Init and InitHealth to restart or revive.
 * State is shared with singletons such as BattleManager, EnemyGenerator and SoundManager, and
 * other code reaches this object through the static Instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using ObserverFramework;
using Plugin;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PlayerController : MonoBehaviour
{
  /// <summary>
  /// Vertical speed in world units per second for drifting down and for the push-down while
  /// isCollisionEnemy is set; PlayerMoveUp uses the same 0.9 as its own default.
  /// </summary>
  private const float STARTINGMOVESPEED = 0.9f;

  /// <summary>
  /// Set in Awake and exposed through Instance; the last PlayerController to wake replaces any
  /// earlier one.
  /// </summary>
  private static PlayerController m_Instance;
  public QuadBackground background;
  public PoolManager poolManager;
  public InGameManager inGameManager;
  /// <summary>
  /// Indexed by DroneSide cast to int in CheckHasDrone, and Update processes elements 0 and 1 every
  /// frame, so the array needs at least two entries.
  /// </summary>
  public DroneController[] drones;
  public Image powerBar;
  public Image additionBar;
  public GameObject effectGetHurt;
  public GameObject speedEffect;
  public GameHud playerInfoUI;

  [HideInInspector] public bool IsPlay;
  /// <summary>
  /// Both arrays are indexed directly by the multiplier value 2 to 5 in ProgressFulFactorScore, so
  /// each needs at least six entries.
  /// </summary>
  public Sprite[] spriteMultiFactorLayer1;
  public Sprite[] spriteMultiFactorLayer2;
  /// <summary>
  /// Position saved by HidePlayer just before the car is parked away; Save_Me puts the car back
  /// here.
  /// </summary>
  [HideInInspector] public Vector3 PosPlayerTemp;

  public CarModelGroup carGroup;
  public CarModel carModelCurrent;
  public TurretRocket turretRocket;
  public ParticleSystem particleRevivel;

  /// <summary>
  /// When true, StopMagnet re-grants the magnet instead of ending it, so the magnet stays on for as
  /// long as this flag holds.
  /// </summary>
  public bool isUseItemMagnet;
  /// <summary>
  /// While this and the pointer are held, the car is pushed down instead of rising; PlayerMoveDown
  /// clears it once the car reaches the bottom limit.
  /// </summary>
  public bool isCollisionEnemy;
  public bool isDeath;
  public bool isPointerDown;

  public int mulFactorDefault;

  /// <summary>
  /// A multiplier pickup sets this to 2 to 5 for m_MultiFactorDuration, after which
  /// ProcessScoreFactorPickUp sets it to mulFactorDefault times GameConfig.NUMBER_MULTI_POINT.
  /// </summary>
  [HideInInspector] public int MulFactor = 1;
  public float magnetCoinCollectRange = 5.0f;
  public float m_NitroDuration = 5.0f;
  public float m_MagnetDuration = 5.0f;
  public float m_DoubleShotDuration = 7.0f;
  /// <summary>
  /// Speed factor passed to BattleManager.SetGlobalSpeedRatio and used by UpdateScore: 1 normally,
  /// 2 during nitro, which doubles both world speed and score gain.
  /// </summary>
  private float m_Immortal = 1;
  /// <summary>
  /// Base bullet damage before the car's slot scaling; Init replaces both with upgrade values when
  /// they are present.
  /// </summary>
  private int m_MainDamage = 30;
  private int m_SideDamage = 20;

  private float m_DoubleCoinDuration = 5.0f;

  /// <summary>
  /// Signed horizontal offset from the finger to the car, set by CalcDistance so the car keeps its
  /// place relative to the finger instead of jumping under it.
  /// </summary>
  private float m_Distance;
  private float m_Hp_Plus;
  /// <summary>
  /// Countdown to the next shot in seconds; PlayerMovement fires when it reaches zero and resets it
  /// to 0.1.
  /// </summary>
  private float m_CurrentTime;
  private Vector2 m_HalfSizePlayer;
  private BoxCollider2D m_Collider;
  private float m_LimitLeft;
  private float m_LimitRight;
  private Transform m_Transform;
  private Camera m_Camera;
  /// <summary>
  /// The car moves vertically between a bottom at m_OffsetY and a top 0.4 above it, both set by
  /// InitOffset.
  /// </summary>
  private float m_OffsetY;
  private float m_LimitTop;
  private float m_LimitBottom;
  private float m_CurrentPercentHealth;
  private float m_CurrentHealth;
  private float m_Health;
  private float m_MultiFactorDuration;
  private float m_CurrentTimeUseScoreFactorPickUp;
  private bool m_IsImmortal;
  [SerializeField] private bool m_ShadowMode;
  private bool m_IsDoubleShoot;
  private float m_FreezeCounter = 0;
  private Sprite m_BulletMainSprite;
  private Sprite m_BulletSideSprite;
  /// <summary>
  /// Charge time for the car's special ability, used by whichever single branch of
  /// ProcessScoreFactorPickUp matches the current car model.
  /// </summary>
  private float m_CountSpecialAbilityTime;
  private SoundManager m_SoundManager;
  private EnemyGenerator m_EnemyGenerator;
  private BattleManager m_BattleManager;
  /// <summary>
  /// While positive it holds off the multiplier reset in ProcessScoreFactorPickUp, which counts it
  /// down.
  /// </summary>
  private float m_TimeBoosterMultiPoint = 0f;
  /// <summary>
  /// Hits the shield still absorbs: BoosterShield sets 3, and GetDamage and Die each take one.
  /// </summary>
  private int m_ShieldStack = 0;
  /// <summary>
  /// Last whole distance for which the distance milestones ran; UpdateScore compares against it so
  /// each integer value triggers the checks once.
  /// </summary>
  private int m_CurrentDistance;
  private EventTrigger.Entry m_EntryPointerDown;
  private EventTrigger.Entry m_EntryPointerUp;
  private EventTrigger m_Eventrigger;
  /// <summary>
  /// Coins granted per coin: m_CointRatioDefault is 2 when the permanent extra item is owned and 1
  /// otherwise, and double-coin mode raises m_CointRatio to 2 for a while.
  /// </summary>
  private int m_CointRatio = 1, m_CointRatioDefault = 1;
  public Image imageDoubleCoin;
  private bool m_IsDoubleCoin;
  private float m_DoubleCoinTime;
  private float m_ImmortalTime;
  private float m_ShadowTime;

  /// <summary>
  /// Distance intervals for enemy level-ups, chopper spawns and gates; Init lowers the first two by
  /// player level down to fixed floors.
  /// </summary>
  private int enemyLevelbyDistance = 1000;
  private int spawnChopperbyDistance = 700;
  private int gatebyDistance = 400;
  public GameObject[] itemEffect;

  /// <summary>
  /// Per-run tallies, cleared by Init.
  /// </summary>
  public int coinCollect = 0;
  public int gemCollect = 0;
  public int totalUseBooster = 0;
  [HideInInspector] public bool checkUseBooster = false;

  public static PlayerController Instance => m_Instance;
  public bool IsUseMaget { get; private set; }
  public float CurrentPercentHealth => m_CurrentPercentHealth;

  private void Awake()
  {
    m_Instance = this;
  }

  /// <summary>
  /// Runs each time the object is activated, so the default multiplier and magnet flag start clean.
  /// </summary>
  void OnEnable()
  {
    mulFactorDefault = 1;
    isUseItemMagnet = false;
  }

  /// <summary>
  /// carGroup.Init returns the model for CarModel.s_CurrentCarModel; every other model in carList
  /// is destroyed so only the chosen car remains, and Init runs last because health and damage are
  /// read from that model.
  /// </summary>
  private void Start()
  {
    carModelCurrent = this.carGroup.Init(true, false, false, false, true);
    for (int index = 0; index < this.carGroup.carList.Length; index++)
    {
      if (index != CarModel.s_CurrentCarModel)
      {
        UnityEngine.Object.Destroy(this.carGroup.carList[index].gameObject);
      }
    }

    Init();
  }

  void OnDestroy()
  {
  }

  /// <summary>
  /// Ends the whole application, not just the run.
  /// </summary>
  void OnCheaterDetected()
  {
    QuitGame();
  }

  // Point limit when player move
  private void InitLimitMove()
  {
    // Caches the transform and main camera that CorrectPosition, CalcDistance and the move methods
    // use, so this must run before them.
    m_Transform = transform;
    m_Camera = Camera.main;
    m_HalfSizePlayer = GetComponent<BoxCollider2D>().bounds.size * 0.5f;
    float offsetX = 0.15f;
    float halfSizePlayerX = m_HalfSizePlayer.x;
    // ScreenToWorldPoint of screen point (0,0) gives the world position of the view's bottom-left
    // corner. Example: corner x -2.8 and half car width 0.3 give a left limit of -2.8 + 0.3 + 0.15
    // + 0.1 = -2.25 and a right limit of 2.25.
    Vector2 screenPos = m_Camera.ScreenToWorldPoint(Vector2.zero);
    m_LimitLeft = screenPos.x + halfSizePlayerX + offsetX + 0.1f;
    // The right limit mirrors the left around world x = 0.
    m_LimitRight = -m_LimitLeft;
  }

  public float GetLimitLeft()
  {
    return m_LimitLeft;
  }

  public float GetLimitRight()
  {
    return m_LimitRight;
  }


  public bool IsImmortal()
  {
    return m_IsImmortal;
  }

  /// <summary>
  /// Index 1 of s_ExtraItemList is the permanent coin doubling: when bought, the icon shows full
  /// and every coin counts twice for the whole run; otherwise the icon starts empty until
  /// StartDoubleCoinMode fills it.
  /// </summary>
  void CheckExtraItem()
  {
    m_DoubleCoinTime = 0;
    imageDoubleCoin.fillAmount = 0f;
    m_IsDoubleCoin = false;
    if (ExtraItemController.s_ExtraItemList[1].isBought)
    {
      imageDoubleCoin.sprite = ExtraItemController.s_ExtraItemList[1].icon;
      imageDoubleCoin.fillAmount = 1f;
      m_CointRatioDefault = 2;
    }
    else
    {
      m_CointRatioDefault = 1;
      imageDoubleCoin.fillAmount = 0F;
    }

    m_CointRatio = m_CointRatioDefault;
  }

  /// <summary>
  /// Brings the run back to its starting state: clears tallies, health, modes and effects, reloads
  /// item durations and weapon damage from BattleManager.playerInfo, re-applies base bullet stats
  /// and places the car at its start position. Called from Start and from Reset, it leaves IsPlay
  /// false, so PlayGame or ReplayGame must start play.
  /// </summary>
  public void Init()
  {
    m_SoundManager = SoundManager.Instance;
    m_EnemyGenerator = EnemyGenerator.Instance;
    m_BattleManager = BattleManager.Instance;
    m_SoundManager.PlayBackgroundMusic();


    UITopPlayerInfo.s_Instance.gameObject.SetActive(true);
    NotifyInfo.Instance.character.SetActive(false);
    m_EnemyGenerator.totalEnemyDestroy = 0;
    m_EnemyGenerator.totalBossDestroy = 0;
    m_EnemyGenerator.totalTrainDestroy = 0;
    coinCollect = 0;
    gemCollect = 0;
    totalUseBooster = 0;
    m_ShieldStack = 0;

    // Must precede CorrectPosition below, which moves the m_Transform cached here.
    InitLimitMove();
    isDeath = false;

    m_CurrentPercentHealth = 1;
    m_CurrentTime = 0.1f;
    Input.multiTouchEnabled = false;
    IsPlay = false;
    m_Collider = GetComponent<BoxCollider2D>();
    m_Collider.enabled = true;
    // Needs carModelCurrent, so Init can only run after Start has chosen the car.
    InitHealth();
    m_CountSpecialAbilityTime = 0;
    m_IsImmortal = false;
    m_Immortal = 1;

    for (int i = 0; i < itemEffect.Length; i++)
    {
      itemEffect[i].SetActive(false);
    }

    // m_Immortal is 1 here, so world speed goes back to normal in case nitro was on.
    m_BattleManager.SetGlobalSpeedRatio(m_Immortal);

    // Init
    var upgradeItemsInfo = m_BattleManager.playerInfo.upgradeItemsInfo;
    m_MultiFactorDuration = upgradeItemsInfo[ItemEnum.Mulfactor].Duration;
    m_NitroDuration = upgradeItemsInfo[ItemEnum.Boost].Duration;
    m_MagnetDuration = upgradeItemsInfo[ItemEnum.Magnet].Duration;
    m_DoubleShotDuration = upgradeItemsInfo[ItemEnum.DoubleShoot].Duration;
    // The Hp item's Duration value is used as the amount of health a repair pickup restores, not
    // as a time.
    m_Hp_Plus = upgradeItemsInfo[ItemEnum.Hp].Duration;
    m_DoubleCoinDuration = upgradeItemsInfo[ItemEnum.DoubleCoin].Duration;
    m_IsDoubleShoot = false;
    isUseItemMagnet = false;
    CheckExtraItem();
    CorrectPosition();
    effectGetHurt.SetActive(false);

    // A failure to hide the banner is logged and does not stop the rest of Init.
    try
    {
      AdmobController.instance.hideBanner();
    }
    catch (Exception e)
    {
      Debug.LogWarning(e.ToString());
    }

    inGameManager.ShowPanelFastBuyItem();
    mulFactorDefault = 1;
    playerInfoUI.TxtPlayerScore.text = "0";

    // Without upgrade info the damage fields keep their current values, 30 and 20 on a first run.
    if (BattleManager.m_Instance.playerInfo != null)
    {
      if (m_BattleManager.playerInfo.upgradeWeaponsInfo[WeaponEnum.Main] != null)
        m_MainDamage = m_BattleManager.playerInfo.upgradeWeaponsInfo[WeaponEnum.Main].damage;
      if (m_BattleManager.playerInfo.upgradeWeaponsInfo[WeaponEnum.Side] != null)
        m_SideDamage = m_BattleManager.playerInfo.upgradeWeaponsInfo[WeaponEnum.Side].damage;
    }

    turretRocket.damage = m_MainDamage;
    turretRocket.gameObject.SetActive(false);
    // Applies the car's normal bullet damage and sprites and clears checkUseBooster, undoing any
    // SetStateFullStats left from an earlier run.
    SetStateBeginStats();
    powerBar.fillAmount = 0;
    additionBar.fillAmount = 0;
    speedEffect.SetActive(false);

    // Enemy level-ups come sooner with player level: level 20 gives 1000 - 200 = 800, and level 60
    // would give 400, raised to the floor of 500. Chopper spacing is 800 - 2 × level with a floor
    // of 700, so level 10 gives 780 and any level from 50 up gives 700.
    var playerExp = (int) m_BattleManager.playerInfo.experience;
    int lvl = m_BattleManager.getPlayerLvlbyExp((int) playerExp);
    enemyLevelbyDistance = 1000 - (lvl * 10);
    enemyLevelbyDistance = Mathf.Max(500, enemyLevelbyDistance);

    spawnChopperbyDistance = 800 - (lvl * 2);
    spawnChopperbyDistance = Mathf.Max(700, spawnChopperbyDistance);
  }

  /// <summary>
  /// Booster state: every pooled main and side bullet gets the level-9 sprite and three times base
  /// damage (30 becomes 90), the turret uses its level-10 data, and checkUseBooster turns on the
  /// extra booster bullets and the fixed tenth-of-health damage in GetDamage.
  /// </summary>
  public void SetStateFullStats()
  {
    checkUseBooster = true;
    m_BulletMainSprite = m_BattleManager.resources.GetBulletSpriteByLevel(9);
    m_BulletSideSprite = m_BattleManager.resources.GetBulletSpriteByLevel(9);
    TurretInfo.s_TurretData = DataManager.s_Instance.GetUpgradeInfoValue(WeaponEnum.Turret, 10);
    var damageMain = Mathf.RoundToInt(m_MainDamage * 3);
    SetBulletStats(PoolObject.BulletMain, damageMain, m_BulletMainSprite);
    var damageSide = Mathf.RoundToInt(m_SideDamage * 3);
    SetBulletStats(PoolObject.BulletSideLeft, damageSide, m_BulletSideSprite);
    SetBulletStats(PoolObject.BulletSideRight, damageSide, m_BulletSideSprite);
  }

  /// <summary>
  /// Normal state: damage scales by the car's weapon slot out of 3, so a weapon value of 2 turns 30
  /// into 20 and a side value of 1 turns 20 into 7 (6.67 rounded). Sprites use the upgrade level
  /// minus one, and turret data the car's special upgrade.
  /// </summary>
  public void SetStateBeginStats()
  {
    m_BulletMainSprite = m_BattleManager.resources.GetBulletSpriteByLevel(m_BattleManager.upgradeInfo.main - 1);
    m_BulletSideSprite = m_BattleManager.resources.GetBulletSpriteByLevel(m_BattleManager.upgradeInfo.side - 1);
    TurretInfo.s_TurretData =
      DataManager.s_Instance.GetUpgradeInfoValue(WeaponEnum.Turret,
        CarModel.carUpgradeInfoJson.upgradeInfo[CarModel.s_CurrentCarModel].special);

    var slotMain = carModelCurrent.carInfo.weapon / 3f;
    var slotSide = carModelCurrent.carInfo.sideweapon / 3f;
    int damageMain = Mathf.RoundToInt(m_MainDamage * slotMain);
    int damageSide = Mathf.RoundToInt(m_SideDamage * slotSide);
    SetBulletStats(PoolObject.BulletMain, damageMain, m_BulletMainSprite);
    SetBulletStats(PoolObject.BulletSideLeft, damageSide, m_BulletSideSprite);
    SetBulletStats(PoolObject.BulletSideRight, damageSide, m_BulletSideSprite);

    checkUseBooster = false;
  }

  /// <summary>
  /// Writes damage and sprite into the first amount objects of the pool's list; only objects in
  /// that list at call time are changed.
  /// </summary>
  private void SetBulletStats(PoolObject type, int damage, Sprite sprite)
  {
    PoolObjectList bulletMain = poolManager.GetListObjectById(type);
    for (int i = 0; i < bulletMain.amount; i++)
    {
      GameObject temp = bulletMain.list[i];
      Bullet b = temp.GetComponent<Bullet>();
      b.damage = damage;
      b.spriteRender.sprite = sprite;
    }
  }

  /// <summary>
  /// Sets the car's start height to y = -3.7 and lets it rise to -3.3.
  /// </summary>
  private void InitOffset()
  {
    float cameraOrthorSize = Camera.main.orthographicSize;
    float heightPlayer = 0.4f;
    m_OffsetY = -3.7f;
    m_LimitTop = m_OffsetY + heightPlayer;
    m_LimitBottom = m_OffsetY;
  }

  private void CorrectPosition()
  {
    InitOffset();
    m_Transform.position = new Vector3(0, m_OffsetY, 0);
  }

  /// <summary>
  /// Saves the position for Save_Me and parks the car at y = -7 instead of deactivating it, so
  /// Update keeps running.
  /// </summary>
  public void HidePlayer()
  {
    effectGetHurt.SetActive(false);

    PosPlayerTemp = this.gameObject.transform.position;
    transform.position = new Vector3(0, -7, 0);
  }

  /// <summary>
  /// Distance score grows by 8 per second times m_Immortal, plus BattleManager.speedFarPlus once
  /// per frame, and stops while a boss is visible. At 60 fps one frame adds about 0.133, or 0.267
  /// during nitro. Milestone checks run only when the rounded score changes and only for the value
  /// reached, so a frame that jumps past a multiple skips it.
  /// </summary>
  private void UpdateScore()
  {
    if (!IsPlay || m_EnemyGenerator.IsBossVisible) return;
    float temp = Time.deltaTime * 8 * m_Immortal;
    m_EnemyGenerator.BossScoreCount += temp;

    m_BattleManager.playerInfo.score += temp;
    m_BattleManager.playerInfo.score += m_BattleManager.speedFarPlus;
    var playerDistance = m_BattleManager.playerInfo.score;
    var distanceInt = Mathf.RoundToInt((float) playerDistance);

    if (m_CurrentDistance != distanceInt)
    {
      m_CurrentDistance = distanceInt;
      CheckDistancePlusRocket();
      CheckDistancePlusHazard();
      CheckDistancePlusSpeedGame();
      CheckDistancePlusSpeedEnemies();
      CheckDistanceSpawnChopper();
      inGameManager.PanelGameHud.UpdateUI();
    }
  }

  public bool HasShieldStack()
  {
    return m_ShieldStack > 0;
  }

  /// <summary>
  /// Order matters: immortality ignores the hit, then a shield stack absorbs it and tells the
  /// shield effect how many of its 3 hits are used, and only then is health lost. In booster state
  /// the incoming value becomes a tenth of max health, e.g. 255 gives 25 after the int cast and
  /// integer division.
  /// </summary>
  public void GetDamage(int value)
  {
    if (m_IsImmortal)
    {
      return;
    }

    if (m_ShieldStack > 0)
    {
      m_ShieldStack -= 1;
      itemEffect[4].GetComponent<EffectBoosterShield>().GetDamge(3 - m_ShieldStack);
      return;
    }

    if (checkUseBooster)
    {
      value = (int) m_Health / 10;
    }

    m_SoundManager.PlaySoundEffect_Crash();
    SubHealth(value);
    effectGetHurt.SetActive(true);
  }

  /// <summary>
  /// A shield stack also cancels a death. The isDeath guard stops a second death; ResetHealth sets
  /// it, so Update's per-frame logic stops until InitHealth clears it. The collider is disabled so
  /// nothing else hits the hidden car.
  /// </summary>
  public void Die()
  {
    if (m_ShieldStack > 0)
    {
      m_ShieldStack -= 1;
      itemEffect[4].GetComponent<EffectBoosterShield>().GetDamge(3 - m_ShieldStack);

      return;
    }

    if (isDeath)
      return;
    inGameManager.btnPause.SetActive(false);
    m_Collider.enabled = false;
    carModelCurrent.smoke.SetActive(false);
    poolManager.GetFreeObject(PoolObject.ExplosionRed, transform.position + Vector3.up); // Die
    ResetHealth();
    m_SoundManager.StopAll();
    m_SoundManager.PlayOnShoot(SoundType.PlayerDead);

    HidePlayer();
    StartCoroutine(DelayShowGameover());
  }

  /// <summary>
  /// Waits 1.5 seconds for the explosion, then opens the save-me panel and then the game-over
  /// panel.
  /// </summary>
  IEnumerator DelayShowGameover()
  {
    yield return new WaitForSeconds(1.5f);
    inGameManager.Show_Save_Me();
    inGameManager.ShowGameOver();
  }

  /// <summary>
  /// Reset clears score and flags and calls Init; InitHealth then runs a second time, and IsPlay is
  /// set here because Reset turned it off.
  /// </summary>
  public void ReplayGame()
  {
    Reset();
    m_EnemyGenerator.RestartAll();
    IsPlay = true;
    isPointerDown = false;
    InitHealth();
    m_SoundManager.StopAll();

    // Cancel pause game
    m_BattleManager.IsPause = false;

    // Show player
    gameObject.SetActive(true);
  }

  /// <summary>
  /// Runs entirely before its single yield, so its effects apply in the same frame as the pickup. A
  /// floating text object is taken from the pool for every pickup, but text is written only for
  /// repair, nitro and double coin, so the others show an empty label. Every pickup type adds 1 to
  /// itemScore.
  /// </summary>
  private IEnumerator PickUpActive(PickUpType type)
  {
    GameObject Obj_Text = poolManager.GetFreeObject(PoolObject.TextScore,
      transform.position + new Vector3(0, 1.5f, 0));
    TextMesh txtMesh = Obj_Text.GetComponentInChildren<TextMesh>();
    txtMesh.text = string.Empty;
    switch (type)
    {
      case PickUpType.Coin:
        // With the coin ratio at 2, one coin adds 2 and a Coin10 adds 20, while the achievement
        // counts stay at 1 and 10.
        m_BattleManager.playerInfo.AddCoin(m_CointRatio);
        AchievementControl.instance.ReportValueAchievement(AchievementCategory.CollectCoins, 1, true);
        coinCollect += m_CointRatio;
        break;
      case PickUpType.Coin10:
        m_BattleManager.playerInfo.AddCoin(10 * m_CointRatio);
        AchievementControl.instance.ReportValueAchievement(AchievementCategory.CollectCoins, 10, true);
        coinCollect += 10 * m_CointRatio;
        break;
      case PickUpType.Magnet:
        IsUseMaget = true;
        itemEffect[1].SetActive(true);
        // Cancelling first restarts the timer, so a second magnet extends the effect instead of
        // ending at the first timer.
        CancelInvoke("StopMagnet");
        Invoke("StopMagnet", m_MagnetDuration);
        AchievementControl.instance.ReportValueAchievement(AchievementCategory.CollectMagnet, 1, true);
        break;
      case PickUpType.ScoreX2:
        ProgressFulFactorScore(2);
        break;
      case PickUpType.ScoreX3:
        ProgressFulFactorScore(3);
        break;
      case PickUpType.ScoreX4:
        ProgressFulFactorScore(4);
        break;
      case PickUpType.ScoreX5:
        ProgressFulFactorScore(5);
        break;
      case PickUpType.RepairHealth:
        AddHealth(m_Hp_Plus);
        txtMesh.text = "+" + m_Hp_Plus + "HP";
        itemEffect[3].SetActive(true);
        AchievementControl.instance.ReportValueAchievement(AchievementCategory.CollectHP, 1, true);
        break;
      case PickUpType.Immortal:
        StartImmortalMode();
        txtMesh.text = "Nitro";
        AchievementControl.instance.ReportValueAchievement(AchievementCategory.CollectBoostSpeed, 1, true);
        break;
      case PickUpType.DoubleCoin:
        StartDoubleCoinMode();
        txtMesh.text = "x2 coin";
        break;
      case PickUpType.DoubleShoot:
        m_SoundManager.PlayOnShoot(SoundType.Reload);
        m_IsDoubleShoot = true;
        // As with the magnet, a repeat pickup restarts the timer.
        CancelInvoke("StopTimeDoubleShoot");
        Invoke("StopTimeDoubleShoot", m_DoubleShotDuration);
        AchievementControl.instance.ReportValueAchievement(AchievementCategory.CollectDoubleShoot, 1, true);
        break;
      case PickUpType.MysteryToken:
        MysteryData.SaveCountMystery(MysteryData.GetCountMystery() + 1);
        m_SoundManager.PlayOnShoot(SoundType.CoinGold);
        NotifyInfo.Instance.SetInfo("You got", "1", "Luckywheel ticket!", true, true);
        break;
      case PickUpType.Gem:
        m_BattleManager.playerInfo.AddGem(1);
        NotifyInfo.Instance.SetInfo("You got", "1", "gem", true, true);
        gemCollect += 1;
        break;
    }

    m_BattleManager.playerInfo.itemScore += 1;
    yield return null;
  }

  /// <summary>
  /// other is the picked-up object: it is hidden and a sound chosen by type plays. Calls with no
  /// object, such as from Save_Me, StopMagnet or the multiplier refresh, skip both and only apply
  /// the effect.
  /// </summary>
  public void ProcessReceivePickUp(PickUpType type, GameObject other = null)
  {
    if (other != null)
    {
      other.SetActive(false);
      if (type == PickUpType.Coin10)
      {
        m_SoundManager.PlayOnShoot(SoundType.CoinGold);
      }
      else if (type == PickUpType.Coin)
      {
        m_SoundManager.PlayOnShoot(SoundType.GetItem);
      }
      else if (type == PickUpType.RepairHealth)
      {
        m_SoundManager.PlayOnShoot(SoundType.HpRepair);
      }
      else if (type == PickUpType.ScoreX2 || type == PickUpType.ScoreX3 || type == PickUpType.ScoreX4 ||
               type == PickUpType.ScoreX5)
      {
        m_SoundManager.PlayOnShoot(SoundType.Mulfactor1);
      }
      else if (type == PickUpType.Gem)
      {
        m_SoundManager.PlayOnShoot(SoundType.Mulfactor2);
      }
      else
      {
        m_SoundManager.PlayOnShoot(SoundType.GetItem);
      }
    }

    StartCoroutine(PickUpActive(type));
  }

  /// <summary>
  /// Max health is the armor upgrade value scaled by the car's armor slot out of 3, plus
  /// BonusHealthEffect percent, each step rounded. Example: 300 with armor 2 gives 200, and a 10%
  /// bonus adds 20 for 220. It also clears isDeath, which lets Update run again after a death.
  /// </summary>
  private void InitHealth()
  {
    var slot = carModelCurrent.carInfo.armor / 3f;
    m_Health = Mathf.RoundToInt(m_BattleManager.playerInfo.upgradeWeaponsInfo[WeaponEnum.Armor].damage * slot);
    Debug.Log("health with no bonus " + m_Health);
    Debug.Log("bonus health " + BattleManager.Instance.BonusHealthEffect + "%");
    m_Health += Mathf.RoundToInt(m_Health * (BattleManager.Instance.BonusHealthEffect / 100f));
    
    Debug.Log("health after bonus " + m_Health);
    m_CurrentHealth = m_Health;
    m_CurrentPercentHealth = 1;
    isDeath = false;

    this.PostEvent(EventID.UpdatePlayerHealth, m_CurrentPercentHealth);
  }

  /// <summary>
  /// Marks the car dead and empties the health bar; AddHealth ignores any heal from here on.
  /// </summary>
  private void ResetHealth()
  {
    isDeath = true;
    m_CurrentPercentHealth = 0;
    m_CurrentHealth = 0;
    this.PostEvent(EventID.UpdatePlayerHealth, m_CurrentPercentHealth);
  }

  /// <summary>
  /// The percentage is remaining over max health; at or below 0 the car dies, at or below 0.3 smoke
  /// shows. Example: 220 max and a 160 hit leave 60, which is 0.27, so smoke appears.
  /// </summary>
  private void SubHealth(float value)
  {
    m_CurrentHealth -= value;
    m_CurrentPercentHealth = (float) (m_CurrentHealth / m_Health);
    this.PostEvent(EventID.UpdatePlayerHealth, m_CurrentPercentHealth);
    if (m_CurrentHealth <= 0)
    {
      Die();
    }
    else
    {
      if (m_CurrentPercentHealth <= .3f)
      {
        carModelCurrent.smoke.SetActive(true);
      }
    }
  }

  /// <summary>
  /// Has no effect once health is at or below 0, so it cannot revive a dead car. Health is capped
  /// at max, so WaitAddHealth's 99999 means a full refill; smoke hides again once above 30%.
  /// </summary>
  public void AddHealth(float value)
  {
    if (m_CurrentHealth <= 0)
    {
      return;
    }

    m_CurrentHealth += value;
    if (m_CurrentHealth > m_Health)
    {
      m_CurrentHealth = m_Health;
    }

    m_CurrentPercentHealth = m_CurrentHealth / m_Health;
    if (m_CurrentPercentHealth > .3f)
    {
      carModelCurrent.smoke.SetActive(false);
    }

    this.PostEvent(EventID.UpdatePlayerHealth, m_CurrentPercentHealth);
  }

  /// <summary>
  /// MulFactor is set at once and m_CurrentTimeUseScoreFactorPickUp holds it until
  /// ProcessScoreFactorPickUp counts it down; a new pickup replaces both value and timer.
  /// </summary>
  private void ProgressFulFactorScore(int Value_MulFactor)
  {
    AchievementControl.instance.ReportValueAchievement(AchievementCategory.CollectMufactor, 1, true);
    MulFactor = Value_MulFactor;
    m_CurrentTimeUseScoreFactorPickUp = m_MultiFactorDuration;
    itemEffect[2].SetActive(true);
    SpriteGroup spr = itemEffect[2].GetComponent<SpriteGroup>();
    spr.spriteList[0].sprite = spriteMultiFactorLayer1[Value_MulFactor];
    spr.spriteList[1].sprite = spriteMultiFactorLayer2[Value_MulFactor];
  }

  /// <summary>
  /// Apart from the shield and full-HP boosters, these booster methods only activate an itemEffect
  /// entry and play a sound.
  /// </summary>
  public void BoosterX2Stats()
  {
    itemEffect[9].SetActive(true);
    SoundManager.Instance.PlayOnShoot(SoundType.LazerGun);
  }

  public void BoosterX2Drones()
  {
    itemEffect[8].SetActive(true);
    SoundManager.Instance.PlayOnShoot(SoundType.BombFall);
  }

  public void BoosterMultiPoint()
  {
    itemEffect[7].SetActive(true);
    SoundManager.Instance.PlayOnShoot(SoundType.ScoreCountUp);
  }

  /// <summary>
  /// Sets 3 stacks even if some remain. SetActive(true) on an already active object does nothing,
  /// so an active shield effect is re-initialised directly.
  /// </summary>
  public void BoosterShield()
  {
    m_ShieldStack = 3;
    if (itemEffect[4].activeInHierarchy)
    {
      itemEffect[4].GetComponent<EffectBoosterShield>().Init();
    }
    else
    {
      itemEffect[4].SetActive(true);
    }

    SoundManager.Instance.PlayOnShoot(SoundType.Revival);
  }

  public void BoosterSuperWeapon()
  {
    itemEffect[5].SetActive(true);
    SoundManager.Instance.PlayOnShoot(SoundType.Rocket);
  }

  public void BoosterRecoverFullHP()
  {
    itemEffect[6].SetActive(true);
    StartCoroutine(WaitAddHealth());
    SoundManager.Instance.PlayOnShoot(SoundType.HpRepair);
  }

  /// <summary>
  /// Heals one second after the booster starts.
  /// </summary>
  IEnumerator WaitAddHealth()
  {
    yield return new WaitForSeconds(1f);
    AddHealth(99999);
  }

  #region boosterOnHit

  void StartRocketFire()
  {
    turretRocket.gameObject.SetActive(true);
  }

  void StopRocketFire()
  {
    turretRocket.gameObject.SetActive(false);
  }

  #endregion

  /// <summary>
  /// Two jobs per frame while playing. First the current car model's special ability charges:
  /// models 3 and 6 charge 65 s toward nitro or shadow mode, 2 charges 40 s toward 10 s of double
  /// shot, 4 charges 37 s toward 7 s of rocket turret, 7 charges 30 s toward 100 health and 8
  /// charges 35 s toward a freeze; additionBar shows the charge fraction. Then the score multiplier
  /// timer runs down.
  /// </summary>
  private void ProcessScoreFactorPickUp()
  {
    if (!IsPlay)
    {
      return;
    }

    // Charging pauses while the ability's own mode is active (immortal, double shot, shadow,
    // frozen), so the next charge starts only after it ends; models 4 and 7 charge all the time.
    if (CarModel.s_CurrentCarModel == 3 && !m_IsImmortal)
    {
      m_CountSpecialAbilityTime += Time.deltaTime;
      if (m_CountSpecialAbilityTime >= 65f)
      {
        m_CountSpecialAbilityTime = 0;
        StartImmortalMode();
      }

      additionBar.fillAmount = m_CountSpecialAbilityTime / 65;
    }
    else if (CarModel.s_CurrentCarModel == 2 && !m_IsDoubleShoot)
    {
      m_CountSpecialAbilityTime += Time.deltaTime;
      if (m_CountSpecialAbilityTime >= 40f)
      {
        m_CountSpecialAbilityTime = 0;
        m_IsDoubleShoot = true;
        m_SoundManager.PlayOnShoot(SoundType.Reload);
        CancelInvoke("StopTimeDoubleShoot");
        Invoke("StopTimeDoubleShoot", 10f);
      }

      additionBar.fillAmount = m_CountSpecialAbilityTime / 40;
    }
    else if (CarModel.s_CurrentCarModel == 4)
    {
      m_CountSpecialAbilityTime += Time.deltaTime;
      if (m_CountSpecialAbilityTime >= 37f)
      {
        m_CountSpecialAbilityTime = 0;
        m_SoundManager.PlayOnShoot(SoundType.Reload);
        StartRocketFire();
        Invoke("StopRocketFire", 7f);
      }

      additionBar.fillAmount = m_CountSpecialAbilityTime / 37;
    }
    else if (CarModel.s_CurrentCarModel == 6 && carModelCurrent.layerEffect != null && !m_ShadowMode)
    {
      m_CountSpecialAbilityTime += Time.deltaTime;
      if (m_CountSpecialAbilityTime >= 65f)
      {
        m_CountSpecialAbilityTime = 0;
        StartShadowMode();
      }

      additionBar.fillAmount = m_CountSpecialAbilityTime / 65f;
    }
    else if (CarModel.s_CurrentCarModel == 7)
    {
      // super repair
      m_CountSpecialAbilityTime += Time.deltaTime;
      if (m_CountSpecialAbilityTime >= 30f)
      {
        m_CountSpecialAbilityTime = 0;
        AddHealth(100f);
      }

      additionBar.fillAmount = m_CountSpecialAbilityTime / 30;
    }
    else if (CarModel.s_CurrentCarModel == 8 && BattleManager.Instance.isFreezed == false)
    {
      m_CountSpecialAbilityTime += Time.deltaTime;
      if (m_CountSpecialAbilityTime >= 35f)
      {
        BattleManager.Instance.isFreezed = true;
        m_CountSpecialAbilityTime = 0;
        PoolManager.Instance.GetFreeObject(PoolObject.FreezeNova, transform.position);
        PoolManager.Instance.GetFreeObject(PoolObject.FreezeScene, Vector3.zero);
      }

      additionBar.fillAmount = m_CountSpecialAbilityTime / 35;
    }

    // While a pickup multiplier is running, the booster timer and the reset below are held off.
    if (m_CurrentTimeUseScoreFactorPickUp > 0)
    {
      m_CurrentTimeUseScoreFactorPickUp -= Time.deltaTime;
      return;
    }

    if (m_TimeBoosterMultiPoint > 0)
    {
      m_TimeBoosterMultiPoint -= Time.deltaTime;
    }
    else
    {
      // Once both timers are done this runs every frame. A mulFactorDefault of 2 re-grants a
      // ScoreX2 pickup, which restarts its timer and keeps the icon on; any other default hides
      // the multiplier icon.
      MulFactor = mulFactorDefault * (int) GameConfig.NUMBER_MULTI_POINT;
      if (mulFactorDefault == 2)
      {
        ProcessReceivePickUp(PickUpType.ScoreX2);
      }
      else
      {
        itemEffect[2].SetActive(false);
      }
    }
  }


  public bool CheckActiveMultipoint()
  {
    return itemEffect[2].activeInHierarchy;
  }

  /// <summary>
  /// Handles pickups on layer 11 that arrive as solid collisions; trigger contacts go to
  /// OnTriggerEnter2D.
  /// </summary>
  private void OnCollisionEnter2D(Collision2D other)
  {
    if (other.gameObject.layer == 11)
    {
      var pickupType = other.gameObject.GetComponent<PickUp>().Type;
      ProcessReceivePickUp(pickupType, other.gameObject);
    }
  }

  /// <summary>
  /// Outside shadow mode, enemy bullets hurt and are hidden, laser bullets hurt but stay, and
  /// tagged enemies are destroyed or made to die; each returns before the pickup check, while any
  /// other contact falls through to it. In shadow mode all damage is skipped and only pickups on
  /// layer 11 are taken. During nitro GetDamage ignores the damage.
  /// </summary>
  private void OnTriggerEnter2D(Collider2D other)
  {
    if (!m_ShadowMode)
    {
      if (other.CompareTag("EnemyBullet")) //Get damage
      {
        Bullet bullet = other.gameObject.GetComponent<Bullet>();
        if (bullet)
        {
          GetDamage(bullet.damage);
        }

        other.gameObject.SetActive(false);
        return;
      }
      else if (other.CompareTag("CruiserBulletLazer"))
      {
        Bullet bullet = other.gameObject.GetComponent<Bullet>();
        if (bullet)
        {
          GetDamage(bullet.damage);
        }

        return;
      }
      else if (other.gameObject.CompareTag("Enemy"))
      {
        // An Enemy component is destroyed outright; otherwise a UserCarController on the same
        // object dies.
        var enemy = other.GetComponent<Enemy>();

        if (enemy != null)
        {
          enemy.Destroy();
          return;
        }

        var car = other.GetComponent<UserCarController>();
        if (car != null)
        {
          car.Die();
        }

        return;
      }
    }
    else if (m_IsImmortal || m_ShadowMode)
    {
    }
    else
    {
      return;
    }

    if (other.gameObject.layer == 11)
    {
      var pickupType = other.gameObject.GetComponent<PickUp>().Type;
      ProcessReceivePickUp(pickupType, other.gameObject);
    }
  }

  /// <summary>
  /// The main bullet spawns 1.1 above the car; double shot replaces it with two bullets 0.21 to
  /// either side. Side bullets fire only if the current car model has a side upgrade above zero.
  /// </summary>
  private void ProcessTimeShootBullet()
  {
    if (!m_IsDoubleShoot)
    {
      poolManager.GetFreeObject(PoolObject.BulletMain,
        new Vector3(transform.position.x, transform.position.y + 1.1f, 0), true, true);
    }
    else
    {
      poolManager.GetFreeObject(PoolObject.BulletMain,
        new Vector3(transform.position.x - 0.21f, transform.position.y + 1.1f, 0));
      poolManager.GetFreeObject(PoolObject.BulletMain,
        new Vector3(transform.position.x + 0.21f, transform.position.y + 1.1f, 0));
    }

    if (CarModel.carUpgradeInfoJson.upgradeInfo[CarModel.s_CurrentCarModel].side > 0)
    {
      poolManager.GetFreeObject(PoolObject.BulletSideLeft, carModelCurrent.sideWeaponPosition[0].position);
      poolManager.GetFreeObject(PoolObject.BulletSideRight, carModelCurrent.sideWeaponPosition[1].position);
    }
  }

  /// <summary>
  /// Extra bullets added on each shot while checkUseBooster is set. A car with no side upgrade gets
  /// side bullets here, so in booster state every car fires them; a fully upgraded setup adds the
  /// Full side bullets too. Unless double shot is on, the main bullet here is a second one beside
  /// ProcessTimeShootBullet's.
  /// </summary>
  public void ProcessTimeShootBulletUseBooster()
  {
    if (checkUseBooster == false) return;

    if (!m_IsDoubleShoot)
    {
      poolManager.GetFreeObject(PoolObject.BulletMain,
        new Vector3(transform.position.x, transform.position.y + 1.1f, 0), true, true);
    }

    if (CarModel.carUpgradeInfoJson.upgradeInfo[CarModel.s_CurrentCarModel].side == 0)
    {
      poolManager.GetFreeObject(PoolObject.BulletSideLeft, carModelCurrent.sideWeaponPosition[0].position);
      poolManager.GetFreeObject(PoolObject.BulletSideRight, carModelCurrent.sideWeaponPosition[1].position);
    }

    if (m_BattleManager.upgradeInfo.CheckFullUpgrade())
    {
      poolManager.GetFreeObject(PoolObject.BulletSideLeftFull, carModelCurrent.sideWeaponPosition[0].position);
      poolManager.GetFreeObject(PoolObject.BulletSideRightFull, carModelCurrent.sideWeaponPosition[1].position);
    }
  }

  /// <summary>
  /// Keeps the car at the finger's x plus m_Distance. Example: car at 1.0 when the finger lands at
  /// 0.4 gives an offset of +0.6, so dragging the finger to 1.2 moves the car to 1.8 if that is
  /// inside the limits. A target outside the limits leaves the car still and re-measures the
  /// offset, so the car follows the finger again from where it stopped.
  /// </summary>
  private void ProcessWhenTouchDown()
  {
    var mousePos = m_Camera.ScreenToWorldPoint(Input.mousePosition);
    mousePos.y = m_Transform.position.y;
    Vector2 newPosition = new Vector2(mousePos.x + m_Distance, m_Transform.position.y);
    bool checkWithLimit = newPosition.x >= m_LimitLeft && newPosition.x <= m_LimitRight;
    if (checkWithLimit)
    {
      m_Transform.position = newPosition;
    }
    else
    {
      // Recalculate distance
      CalcDistance();
    }
  }

  private void CalcDistance()
  {
    var mousePos = m_Camera.ScreenToWorldPoint(Input.mousePosition);
    mousePos.y = m_Transform.position.y;
    // Both points share the car's y, so this is only the horizontal gap.
    m_Distance = Vector2.Distance(m_Transform.position, mousePos);
    // The offset is signed. It is positive when the car is right of the finger, so mousePos.x
    // plus m_Distance gives the car's x.
    m_Distance = m_Transform.position.x > mousePos.x ? m_Distance : -m_Distance;
  }

  private void QuitGame()
  {
    Application.Quit();
  }


  public bool CheckHasDrone(DroneSide nav)
  {
    return drones[(int) nav].CheckHasDrone(nav);
  }

  /// <summary>
  /// Background and drones advance even while paused or dead; everything after the check stops
  /// then. In world-boss mode distance checks and score are skipped. A freeze from the model-8
  /// ability lasts until more than 5 seconds of frame time have passed.
  /// </summary>
  private void Update()
  {
    background.Process();
    drones[0].Process();
    drones[1].Process();
    if (m_BattleManager.IsPause || isDeath) return;
    if (BattleManager.Instance.WorldBoss == false)
    {
      m_EnemyGenerator.CheckDistance();
      UpdateScore();
    }


    ProcessScoreFactorPickUp();

    PlayerMovement();


    if (m_IsImmortal)
    {
      UpdatePowerBar(PowerType.Immortal);
    }

    if (m_IsDoubleCoin)
    {
      UpdateDoubleCoinIcon();
    }

    if (m_ShadowMode)
    {
      UpdatePowerBar(PowerType.Shadow);
    }

    if (BattleManager.Instance.isFreezed == true)
    {
      m_FreezeCounter += Time.deltaTime;
      if (m_FreezeCounter > 5f)
      {
        m_FreezeCounter = 0;
        BattleManager.Instance.isFreezed = false;
      }
    }
  }

  /// <summary>
  /// True when any current touch is over a UI element.
  /// </summary>
  private bool isOverlay()
  {
    for (int i = 0; i < Input.touches.Length; i++)
    {
      if (EventSystem.current.IsPointerOverGameObject(Input.GetTouch(i).fingerId))
      {
        return true;
      }
    }

    return false;
  }

  /// <summary>
  /// Mouse up is handled before mouse down, so a press and release in the same frame ends pressed.
  /// Presses over UI are ignored. While held, the car rises toward m_LimitTop unless
  /// isCollisionEnemy pushes it down, follows the finger and fires every 0.1 s; when released it
  /// drifts back down.
  /// </summary>
  private void PlayerMovement()
  {
    if (Input.GetMouseButtonUp(0))
    {
      OnPointerUp(null);
    }

    if (Input.GetMouseButtonDown(0) && !EventSystem.current.IsPointerOverGameObject(0))
    {
      OnPointerDown(null);
    }

    if (isPointerDown)
    {
      if (isCollisionEnemy)
        PlayerMoveDown(STARTINGMOVESPEED);
      else
        PlayerMoveUp();

      ProcessWhenTouchDown();
      m_CurrentTime -= Time.deltaTime;
      if (m_CurrentTime <= 0)
      {
        m_CurrentTime = 0.1f;
        StartCoroutine(ShowEffectGunFire());
        ProcessTimeShootBullet();
        ProcessTimeShootBulletUseBooster();
      }
    }
    else
    {
      PlayerMoveDown();
    }
  }

  private IEnumerator ShowEffectGunFire()
  {
    foreach (var item in carModelCurrent.gunFire)
    {
      item.SetActive(true);
    }

    yield return new WaitForSeconds(0.05f);
    foreach (var item in carModelCurrent.gunFire)
    {
      item.SetActive(false);
    }
  }

  /// <summary>
  /// Moves by speed × deltaTime with no clamp, so the car can end up one frame's step past the
  /// limit; reaching the bottom clears isCollisionEnemy.
  /// </summary>
  private void PlayerMoveDown(float speed = STARTINGMOVESPEED)
  {
    if (m_Transform.position.y > m_LimitBottom)
    {
      Vector3 moveDistance = new Vector3(0, Time.deltaTime * speed, 0);
      transform.position -= moveDistance;
    }
    else
    {
      isCollisionEnemy = false;
    }
  }

  private void PlayerMoveUp(float speed = 0.9f)
  {
    if (m_Transform.position.y < m_LimitTop)
    {
      Vector3 moveDistance = new Vector3(0, Time.deltaTime * speed, 0);
      transform.position += moveDistance;
    }
  }

  /// <summary>
  /// Hooks OnPointerDown and OnPointerUp to the HUD panel's EventTrigger, adding the component if
  /// missing; the entries are kept so DestroyCallBackPointer can remove exactly these two.
  /// </summary>
  private void InitCallBackPointer()
  {
    m_Eventrigger = inGameManager.PanelGameHud.GetComponent<EventTrigger>();
    if (m_Eventrigger == null)
    {
      inGameManager.PanelGameHud.gameObject.AddComponent<EventTrigger>();
      m_Eventrigger = inGameManager.PanelGameHud.GetComponent<EventTrigger>();
    }

    m_EntryPointerDown = new EventTrigger.Entry();
    m_EntryPointerDown.eventID = EventTriggerType.PointerDown;
    m_EntryPointerDown.callback.AddListener(OnPointerDown);
    m_Eventrigger.triggers.Add(m_EntryPointerDown);

    m_EntryPointerUp = new EventTrigger.Entry();
    m_EntryPointerUp.eventID = EventTriggerType.PointerUp;
    m_EntryPointerUp.callback.AddListener(OnPointerUp);
    m_Eventrigger.triggers.Add(m_EntryPointerUp);
  }

  private void DestroyCallBackPointer()
  {
    m_Eventrigger.triggers.Remove(m_EntryPointerDown);
    m_Eventrigger.triggers.Remove(m_EntryPointerUp);
  }

  /// <summary>
  /// The fire sound plays only when time is running. CalcDistance stores the finger-to-car offset
  /// so the car does not jump, and zeroing m_CurrentTime makes the first shot fire on the next held
  /// frame.
  /// </summary>
  public void OnPointerDown(BaseEventData baseEvent)
  {
    if (Time.timeScale > 0)
    {
      m_SoundManager.PlayerFirePlay();
    }

    CalcDistance();
    isPointerDown = true;
    m_CurrentTime = 0;
  }

  public void OnPointerUp(BaseEventData baseEvent)
  {
    m_SoundManager.PlayerFireStop();
    isPointerDown = false;
  }

  /// <summary>
  /// Stops the firing sound and releases the press whenever the object is disabled, so it does not
  /// come back in a pressed state.
  /// </summary>
  void OnDisable()
  {
    m_SoundManager.PlayerFireStop();
    isPointerDown = false;
  }

  public Vector3 GetPosition()
  {
    return transform.position;
  }

  /// <summary>
  /// Timed coin doubling; when the permanent doubling is owned, UpdateDoubleCoinIcon leaves this
  /// timer untouched and the ratio is 2 either way.
  /// </summary>
  public void StartDoubleCoinMode()
  {
    m_SoundManager.PlayOnShoot(SoundType.DoubleCoin);
    m_IsDoubleCoin = true;
    m_CointRatio = 2;
    m_DoubleCoinTime = m_DoubleCoinDuration;
  }

  /// <summary>
  /// Counts down and drains the icon; at zero the ratio returns to the default. Example: with a 5 s
  /// duration, 2 s in the icon shows 3/5 = 0.6.
  /// </summary>
  void UpdateDoubleCoinIcon()
  {
    if (m_CointRatioDefault > 1)
      return;
    m_DoubleCoinTime -= Time.deltaTime;
    imageDoubleCoin.fillAmount = m_DoubleCoinTime / m_DoubleCoinDuration;

    if (m_DoubleCoinTime <= 0)
    {
      m_IsDoubleCoin = false;
      m_CointRatio = m_CointRatioDefault;
    }
  }

  /// <summary>
  /// Counts down the timer for the given mode and shows what is left on powerBar; shadow mode
  /// always lasts 10 s.
  /// </summary>
  void UpdatePowerBar(PowerType power)
  {
    switch (power)
    {
      case PowerType.Immortal:
        m_ImmortalTime -= Time.deltaTime;
        powerBar.fillAmount = m_ImmortalTime / m_NitroDuration;
        // Immortality outlasts the nitro by the blast's 0.1 seconds; the nitro stops once.
        if (m_ImmortalTime <= 0 && m_Immortal > 1)
        {
          StopImmortalMode();
        }

        break;
      case PowerType.Shadow:
        m_ShadowTime -= Time.deltaTime;
        powerBar.fillAmount = m_ShadowTime / 10;
        if (m_ShadowTime <= 0)
        {
          EndShadowMode();
        }

        break;
    }
  }

  /// <summary>
  /// Nitro doubles world speed and score rate through m_Immortal, makes the car invulnerable, turns
  /// its collider into a trigger so contacts arrive in OnTriggerEnter2D, and speeds up enemies.
  /// UpdatePowerBar ends it after m_NitroDuration.
  /// </summary>
  public void StartImmortalMode()
  {
    m_SoundManager.PlayOnShoot(SoundType.BoostSpeed);
    m_Immortal = 2;
    playerInfoUI.PlayAnimationDistance();

    itemEffect[0].SetActive(true);
    speedEffect.SetActive(true);
    m_IsImmortal = true;
    m_BattleManager.SetGlobalSpeedRatio(m_Immortal);
    m_Collider.isTrigger = true;
    m_EnemyGenerator.IncreaseEnemiesSpeed(false);
    m_ImmortalTime = m_NitroDuration;
  }


  /// <summary>
  /// Makes the car translucent (alpha 90/255, about 0.35) and its collider a trigger, so
  /// OnTriggerEnter2D skips all damage; UpdatePowerBar ends it after 10 s.
  /// </summary>
  public void StartShadowMode()
  {
    m_SoundManager.PlayOnShoot(SoundType.BoostSpeed);
    playerInfoUI.PlayAnimationDistance();
    m_ShadowMode = true;
    carModelCurrent.layerEffect.SetActive(true);
    carGroup.spriteCar.color = new Color(Color.white.r, Color.white.g, Color.white.b, 90 / 255f);
    m_Collider.isTrigger = true;
    m_ShadowTime = 10;
  }

  public void EndShadowMode()
  {
    m_ShadowMode = false;
    carModelCurrent.layerEffect.SetActive(false);
    carGroup.spriteCar.color = new Color(Color.white.r, Color.white.g, Color.white.b, 255);
    m_Collider.isTrigger = false;
  }

  /// <summary>
  /// Calls Die(true) on every Enemy whose collider on the Enemy layer lies within radius of the
  /// car, then clears invulnerability 0.1 s later.
  /// </summary>
  IEnumerator DestroyEnemies(float radius)
  {
    Vector2 point = new Vector2(this.transform.position.x, m_Transform.position.y);
    var mask = LayerMask.GetMask("Enemy");
    Collider2D[] colliders = Physics2D.OverlapCircleAll(point, radius, mask);
    foreach (var col in colliders)
    {
      var enemy = col.gameObject.GetComponent<Enemy>();
      if (enemy != null)
      {
        enemy.Die(true);
      }
    }

    yield return new WaitForSeconds(0.1f);
    m_IsImmortal = false;
  }

  /// <summary>
  /// Same for the Chopper layer; both coroutines set m_IsImmortal false after 0.1 s.
  /// </summary>
  IEnumerator DestroyChopper(float radius)
  {
    Vector2 point = new Vector2(this.transform.position.x, m_Transform.position.y);
    var mask = LayerMask.GetMask("Chopper");
    Collider2D[] colliders = Physics2D.OverlapCircleAll(point, radius, mask);
    foreach (var col in colliders)
    {
      var chopper = col.gameObject.GetComponent<Chopper>();
      if (chopper != null)
      {
        chopper.Die();
      }
    }

    yield return new WaitForSeconds(0.1f);
    m_IsImmortal = false;
  }

  /// <summary>
  /// Ends nitro: world speed goes back to 1, an explosion spawns, and enemies and choppers within
  /// 10 units die. m_IsImmortal stays true until those coroutines clear it 0.1 s later, covering
  /// the blast.
  /// </summary>
  public void StopImmortalMode()
  {
    itemEffect[0].SetActive(false);
    m_Immortal = 1;
    m_BattleManager.SetGlobalSpeedRatio(m_Immortal);
    poolManager.GetFreeObject(PoolObject.ImmortalExplosion, transform.position);
    StartCoroutine(DestroyEnemies(10f));
    StartCoroutine(DestroyChopper(10f));
    m_EnemyGenerator.DecreaseEnemiesSpeed();
    m_Collider.isTrigger = false;
    speedEffect.SetActive(false);
  }

  public bool IsImmortalMode()
  {
    return m_IsImmortal;
  }

  public bool IsShadowMode()
  {
    return m_ShadowMode;
  }

  /// <summary>
  /// Clears run state for a replay; m_CurrentDistance 0 matches the zeroed score, so no milestone
  /// fires at the start.
  /// </summary>
  private void Reset()
  {
    MulFactor = 1;
    mulFactorDefault = 1;
    IsPlay = false;
    isPointerDown = false;
    m_Distance = 0;
    m_Immortal = 1;
    m_CurrentDistance = 0;
    m_BattleManager.playerInfo.score = 0;
    this.PostEvent(EventID.UpdateUIPlayerInfo);
    m_HalfSizePlayer = GetComponent<BoxCollider2D>().bounds.size * 0.5f;
    checkUseBooster = false;

    // Init runs after the resets above: it needs the cleared score and flags.
    Init();
  }

  /// <summary>
  /// Milestones on the whole distance: at 1200, rockets (every 300) and gates (every 400) increase,
  /// while hazards (250) and game speed (130) do not.
  /// </summary>
  private void CheckDistancePlusRocket()
  {
    if (m_CurrentDistance % 300 == 0)
    {
      m_EnemyGenerator.PlusNumberRocket();
    }
  }

  private void CheckDistancePlusHazard()
  {
    if (m_CurrentDistance % 250 == 0)
    {
      m_EnemyGenerator.PlusNumberHazard();
    }
  }

  private void CheckDistancePlusSpeedGame()
  {
    if (m_CurrentDistance % 130 == 0)
    {
      m_BattleManager.SetSpeedLevelGame();
    }
  }

  private void CheckDistancePlusSpeedEnemies()
  {
    if (m_CurrentDistance % enemyLevelbyDistance == 0)
    {
      m_BattleManager.SetSpeedEnemies();
      m_EnemyGenerator.UpLevelStyleEnemies();
    }

    if (m_CurrentDistance % gatebyDistance == 0)
    {
      m_EnemyGenerator.InitGate();
    }
  }

  /// <summary>
  /// A chopper wave starts only at a multiple of spawnChopperbyDistance and only if none is
  /// flagged; the flag set here makes another wave wait until it is cleared.
  /// </summary>
  private void CheckDistanceSpawnChopper()
  {
    if (BattleManager.Instance.WorldBoss)
      return;
    if (m_CurrentDistance % spawnChopperbyDistance == 0 && !m_EnemyGenerator.Is_Spawn_Chopper)
    {
      m_EnemyGenerator.Is_Spawn_Chopper = true;
      m_EnemyGenerator.SpawnChopperEnemies();
    }
  }

  private void StopTimeDoubleShoot()
  {
    m_IsDoubleShoot = false;
  }

  /// <summary>
  /// Revives after death: restores the pause button and music, grants a nitro pickup, slows the
  /// game by three speed levels, returns the car to where it died, re-enables its collider and
  /// refills health; InitHealth clears isDeath so Update resumes.
  /// </summary>
  public void Save_Me()
  {
    inGameManager.btnPause.SetActive(true);
    m_SoundManager.PlayBackgroundMusic();
    ProcessReceivePickUp(PickUpType.Immortal);
    m_BattleManager.CountSpeedLevel -= 3;
    m_BattleManager.SetSpeedLevelGame();
    this.transform.position = PosPlayerTemp;
    m_Collider.enabled = true;
    InitHealth();
  }

  /// <summary>
  /// Init leaves IsPlay false, so score and abilities wait for this or ReplayGame.
  /// </summary>
  public void PlayGame()
  {
    IsPlay = true;
  }

  /// <summary>
  /// Called by Invoke when the magnet time runs out.
  /// </summary>
  private void StopMagnet()
  {
    if (isUseItemMagnet)
    {
      // Magnet using
      ProcessReceivePickUp(PickUpType.Magnet);
    }
    else
    {
      IsUseMaget = false;
      itemEffect[1].SetActive(false);
    }
  }
}

/// <summary>
/// Picks which timer UpdatePowerBar runs.
/// </summary>
public enum PowerType
{
  Immortal,
  Shadow,
}

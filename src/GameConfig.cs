/*
 * Holds the game's tuning numbers, tag and object name strings, save keys, store pack amounts and
 * spawn weights as members of one class, grouped by region. Most members are const, so the
 * compiler copies their values into each place that reads them. Changing a const therefore only
 * takes effect where that code is compiled again. A few members are static fields instead,
 * computed or assigned when the class initializes and readable or writable at run time.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class GameConfig
{
    #region Constancy
    //player
    public const int LEVEL_UNLOCK_MAP2 = 20;
    /// <summary>
    /// Separate from MAX_LEVEL and DRONE_MAX_LEVEL (both 10) further down. Each is its own value,
    /// so raising one changes none of the others.
    /// </summary>
    public const int PLAYER_MAX_LEVEL = 1000;
    public const int DRONE_MAX_LEVEL = 10;
    public const float GLOBAL_SPEED = 7;//moi giay n thi di chuyen 7 to. Nhu vay co the thay doi speed giua cac man choi.
    public const float GLOBAL_SPEED_PER_LEVEL = 0.3f;
    public const float BG_DEFAULT_SPEED = 0.8f;
    public const float BOOST_SPEED_FACTOR = 7;
    public const float SPEED_EXPLOSION_DEFAULT = 3;
    public const float SPEED_EXPLOSION_BOOST = 10;
    public const int SCORE_PER_SECOUND = 8;
    public const float ENEMY_BOOST_SPEED = 20;
    public const float ENEMY_FREEZE_SPEED = 10;
    public const float SPEED_HAZARD_DEFAULT = 8;


    // bullet
    public static int LAYER_BULLET_DRONE = LayerMask.NameToLayer("BulletDrone");
    /// <summary>
    /// Like LAYER_BULLET_DRONE above, this is a static field filled by LayerMask.NameToLayer when
    /// the class's static fields initialize, not a const. NameToLayer returns -1 when the project
    /// has no layer with that exact name, so a renamed layer shows up here as -1 rather than as an
    /// error.
    /// </summary>
    public static int LAYER_BULLET_Turret = LayerMask.NameToLayer("BulletTurret");
    public const float BULLET_TIME_TO_SHOOT = 0.1f;
    public const float BULLET_SNIPER_UPGRADE_RATE = 0.2f;
    public const float BULLET_SPEED = 20;
    /// <summary>
    /// A fixed layer index, unlike the two layers looked up by name above. It and ENEMY_LAYER 9,
    /// PLAYER_LAYER 8 and PICKUP_LAYER 11 must match the slot order in the project's layer
    /// settings. As a LayerMask bit, layer 10 is 1 &lt;&lt; 10 = 1024.
    /// </summary>
    public const int BULLET_LAYER = 10;
    public const string BULLET_TAG = "Bullet";

    public const string BULLET_MAIN = "BulletMain";
    public const string BULLET_SIDEWEAPON = "BulletSideWeapon";
    public const string TANK_BULLET = "TankBullet";
    public const string MECHGUN_BULLET = "MechGunBullet";
    public const string MECHROCKET = "MechRocket";
    public const string PLANE_BULLET = "PlaneBullet";
    public const string ROCKET_PLANE = "RocketPlane";
    public const string ICE_BULLET_TAG = "IceBullet";
    // enemy
    public const float ENEMY_SPEED = 2;
    public const int ENEMY_DAMAGE = 10;
    public const int ENEMY_BOSS_DAMAGE = 50;
    public const float ENEMY_SPEED_BY_TIME = 0.6f;
    public const int ENEMY_LAYER = 9;
    public const string ENEMY_TAG = "Enemy";
    public const string CHOPPER_TAG = "Chopper";
    public const string BOSS_TAG = "Boss";
    public const string DELETECAR_TAG = "DeleteCar";

    public const float ENEMY_ADDFORCE_Y = 0.7f;

    //player
    public const int PLAYER_LAYER = 8;
    public const string PLAYER_TAG = "Player";
    public const string PLAYER_NAME = "Player";
    public const int MAX_LEVEL = 10;

    //pickup
    public const int PICKUP_LAYER = 11;
    public const float PICKUP_SPEED = 8;
    public const float PICKUP_ADDFORCE_X = 100;
    public const float PICKUP_ADDFORCE_Y = 600;
    public const float TIME_USE_SCORE_FACTOR_PICKUP = 10;

    public const int MAX_PICKUP_LEVEL = 10;

    public const string PICKUP_COIN = "PickupCoin";
    public const string PICKUP_COIN_10 = "PickupCoin10";
    public const string PICKUP_SCORE_X2 = "PickUpScoreX2";
    public const string PICKUP_SCORE_X3 = "PickUpScoreX3";
    public const string PICKUP_SCORE_X4 = "PickUpScoreX4";
    public const string PICKUP_SCORE_X5 = "PickUpScoreX5";
    public const string PICKUP_REPAIRHEALTH = "PickUpRepairHealth";
    public const string PICKUP_BULLET_X2 = "PickUpBulletX2";
    public const string PICKUP_IMMORTAL = "PickUpImmortal";
    public const string PICKUP_MAGNET = "PickUpMagnet";
    public const string PICKUP_DOUBLESHOOT = "PickUpDoubleShoot";
    public const string PICKUP_MYSTERY = "Mystery";
    public const string PICKUP_GEM = "PickupGem";


    // Upgrade item in game
    public const string EFFECT_BOOST = "EffectBoost";
    public const string EFFECT_MAGNET = "EffectMagnet";
    public const string EFFECT_SCORE_MULT = "EffectScoreMult";
    public const string EFFECT_AMOR = "EffectAmor";
    public const string IMMORTAL_EXPLOSION = "ImmortalExplosion";
    public const string EXPLOSION_RED = "ExplosionRed";
    public const string EXPLOSION_BIG1 = "ExplosionBig1";
    public const string UPGRADE_MAINWEAPON = "MainWeapon";
    public const string UPGRADE_SIDEWEAPON = "SideWeapon";
    public const string UPGRADE_ARMOR = "Armor";
    public const string UPGRADE_TURRET = "Special";


    public const string UPGRADE_ITEM_BOOST = "Boost";
    public const string UPGRADE_ITEM_MAGNET = "Magnet";
    public const string UPGRADE_ITEM_MULFACTOR = "Mulfactor";
    public const string UPGRADE_ITEM_HP = "Hp";
    public const string UPGRADE_ITEM_DOUBLESHOOT = "DoubleShoot";

    public const string BOSS_BULLET_TAG = "BossBullet";


    // du lieu boss
    public const int MAX_BOSS = 10;
    public const int MAX_BOSS_TYPE = 5;
    public const int MAX_BOSS_LEVEL = 4;
    /// <summary>
    /// Static rather than const, like DistanceShowBossMax and MyColor, so code can reassign these
    /// during play and every later reader sees the new value. When changing them, keep the 200
    /// value under the 5000 one.
    /// </summary>
    public static int DistanceShowBoss = 200;
    public static int DistanceShowBossMax = 5000;
    public static string MyColor = "#5DC634FF";



    #region BOSS_Config


    public const string ENEMY_BULLET_TAG = "EnemyBullet";
    public const string CRUISER_BULLETLAZER_TAG = "CruiserBulletLazer";



    #endregion
    public const float BULLET_ENEMY_DEFAULT_SPEED = 10.0f;
    public const float BULLET_ENEMY_MAX_SPEED = 15.0f;

    public const string PLANE = "PlaneShadow";
    public const string BOMB = "BombPlane";


    // key save FisrtTime
    public const string KEY_TUTORIAL_MENU = "TutorialMenu";
    /// <summary>
    /// These strings act as keys, like KEY_TUTORIAL_MENU above. Renaming one changes the key
    /// itself, so anything stored under the old string is no longer found through it.
    /// </summary>
    public const string KEY_SHOW_NOTICE = "Notice";
    public const string KEY_MISSION_DATA = "Mission";
    public const string KEY_EXTRA_ITEM_DATA = "ExtraItem";
    #region  BONUS
    // bonus score

    public const int VIDEO_BONUS = 100;
    public const int VIDEO_BONUS_KEY = 1;
    public const int BONUS_KILL_BOSS = 500;


    //item IAP

    public const int IAP_PACK1 = 75;
    /// <summary>
    /// Pack amounts grow with each pack, from 75 in IAP_PACK1 up to 7500 in IAP_PACK6.
    /// </summary>
    public const int IAP_PACK2 = 200;
    public const int IAP_PACK3 = 450;
    public const int IAP_PACK4 = 1000;
    public const int IAP_PACK5 = 3000;
    public const int IAP_PACK6 = 7500;

    // xac suat xuat hien item

    public const int RATIO_SPAWN_ITEM_COIN = 80;
    /// <summary>
    /// With COIN's 80 included, the eleven RATIO_SPAWN_ITEM values add up to 102: 80 + 6 + 2 + 1 +
    /// 1 + 1 + 1 + 4 + 1 + 3 + 2. Changing or adding a weight changes that total too.
    /// </summary>
    public const int RATIO_SPAWN_ITEM_GOLD = 6;
    public const int RATIO_SPAWN_ITEM_MAGNET = 2;
    public const int RATIO_SPAWN_ITEM_SCORE_X2 = 1;
    public const int RATIO_SPAWN_ITEM_SCORE_X3 = 1;
    public const int RATIO_SPAWN_ITEM_SCORE_X4 = 1;
    public const int RATIO_SPAWN_ITEM_SCORE_X5 = 1;
    public const int RATIO_SPAWN_ITEM_REPAIRHEALTH = 4;
    public const int RATIO_SPAWN_ITEM_IMMORTAL = 1;
    public const int RATIO_SPAWN_ITEM_DOUBLESHOOT = 3;
    public const int RATIO_SPAWN_ITEM_DOUBLECOIN = 2;




    #endregion

    // chuong ngai vat 

    public const int DISTANCE_PLUS_ROCKET = 300;
    public const int DISTANCE_PLUS_HAZARD = 250;
    public const int DISTANCE_PLUS_SPEEDGAME = 130;
    /// <summary>
    /// A minimum and maximum pair, 3 and 7; keep MIN no greater than MAX when editing either.
    /// </summary>
    public const int ARMORDTRUCK_MIN = 3;
    public const int ARMORDTRUCK_MAX = 7;


    //spawn bullet option
    public const int MAX_SPAWN_BULLET = 5;


    // spawn obstacle
    public const int MAX_SPAWN_OBSTACLE = 5;

    // key show 
    public const string KEY_SHOW_RATE_GAME = "RateGame";


    public const string BULLET_ENEMY = "BulletEnemy";
    #region  Enemy Flock
    public const string NAME_ENEMY_CHOPPER_LEFT = "ChopperLeft";
    public const string NAME_ENEMY_CHOPPER_RIGHT = "ChopperRight";
    #endregion


    // link
    public const string IOS_LINK = "https://itunes.apple.com/us/app/riot-war-highway/id1121484566?ls=1&mt=8";
    public const string MOREGAME_IOS_LINK = "https://itunes.apple.com/us/developer/sample-studio/id0000000000";
    public const string MOREGAME_ANDROID_LINK = "https://play.google.com/store/apps/dev?id=0000000000000000000";
    #region Hallowen Event
    public const long CHECK_DISTANCE_ADD_GEM = 2500;
    public const int GEM_REWARD_SPECIAL = 15;
    public const int SCORE_TO_UNLOCK_HALLOWEEN_EFFECT = 30000;
    public const float TIME_SPAWN_TRAIN = 0.5f;
    public const float TIME_FULL_NITRO = 65.0f;
    public const float TIME_BECOME_SHADOW = 65.0f;
    public const float TIME_HEAL = 30.0f;
    public const float TIME_FREEZE_WAVE = 35.0f;
    public const float FREEZE_DURATION = 5.0f;
    public const float SHADOW_DURATION = 10.0f;
    public const float TIME_FULL_DOUBLEDAMAGE = 40.0f;
    public const float TIME_FULL_ROCKET = 37.0f;
    public const float TIME_ROCKET_DURATION = 7.0f;


    public const int USER_LEVEL_FOR_INCREASE_TRAIN = 100;
    public const string STATE_ANIM = "state";

    /// <summary>
    /// Both boss thresholds, 45 and 60, sit well below PLAYER_MAX_LEVEL 1000, and LEVEL_UNLOCK_MAP2
    /// at 20 comes before either.
    /// </summary>
    public const int USER_LEVEL_TO_SHOW_BOSS_CRUISER = 45;
    public const int USER_LEVEL_TO_SHOW_BOSS_BEE = 60;

    public const string NUMBER_BOOSTER = "NumberBooster";
    public const string NUMBER_BOOSTER_CHOSEN = "NumberBoosterChosen";

    #endregion


    #region Daily gift
    public const string KILL_KEY = "Kill";
    public const string ADS_KEY = "Ads";
    public const string LAST_TIME_WATCH = "lastimewatch";
    public const int MAX_ENERGY = 5;
    public const string LAST_SERVER_TIME = "lastservertime";
    public const string LAST_LOCAL_TIME = "lastlocaltime";
    public const string GOT_REWARD = "gotreward";
    /// <summary>
    /// TOTAL_SECOND 600 and TOTAL_MINUTES 10 describe the same span, since 600 / 60 = 10. Editing
    /// one without the other makes them disagree.
    /// </summary>
    public const int TOTAL_SECOND = 600;
    public const int TOTAL_MINUTES = 10;
    #endregion

    #region  District Server
    public const string CURRENT_AVARTAR_URL = "currentavartarurl";
    public const string NEW_BOSS_FLAG = "newboss";
    #endregion


    #region StoreGem
    public const int GEM_ENERGY = 5;
    #endregion


    #region Config Battle Challenge
    /// <summary>
    /// ObscuredInt from the Anti-Cheat Toolkit keeps the number encrypted in memory and converts
    /// implicitly to and from int, which is why it can be assigned 1 like a plain int. Being
    /// static, it can also be changed at run time.
    /// </summary>
    public static ObscuredInt NUMBER_MULTI_POINT = 1;
    /// <summary>
    /// A static string rather than a const, so this key can be reassigned while the game runs.
    /// </summary>
    public static string SAVE_BOOSTERS_CHOSEN = "SaveBoostersChosen";
    #endregion
    #endregion
}

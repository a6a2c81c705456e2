/*
 * Runs a chopper enemy that drifts sideways while its body turns toward the player, takes damage
 * from bullets and drone fire, and on death pays out score, effects and pickups. HealthBar_Script
 * must be assigned before Init, because InitInfo loads health and score from DataManager and
 * SetHealth writes straight to the bar. Normal hits go through ReceiveDamage into Die, which shows
 * score labels, then runs AscendingScore and Destroy. The silent path, SilentReceiveDamage, ends
 * in NoEffectDie instead, which counts the kill and drops pickups but skips labels, sound,
 * explosions, the achievement report and the camera shake.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class Chopper : MonoBehaviour, ISilentDamaged
{
    public EnemyType Type;
    public int Score;
    public GameObject Body;
    public GameObject BodyShadow;
    public SpriteRenderer bodyLeft;
    public SpriteRenderer bodyRight;
    public SpriteRenderer daily;
    public Sprite[] listSpriteBody;
    public Sprite[] listSpriteDaily;
    private float SpeedBefor;
    private Rigidbody2D m_Rigidbody2D;

    /// <summary>
    /// m_Health is the full health set by SetHealth; m_CurrentHealth counts down from it, is
    /// clamped at zero, and their ratio drives the health bar.
    /// </summary>
    private long m_Health;
    private long m_CurrentHealth;
    private float m_Width;
    private float m_Height;
    private int m_Level;
    private int m_Point;
    public HealthBar HealthBar_Script;

    /// <summary>
    /// Seconds left before the next damage tick from a drone bullet that stays inside the trigger.
    /// It is reset to 0.1 on enable, after each tick and when a drone bullet leaves.
    /// </summary>
    private float countTimeBulletLazer;

    #region Public Methods

    /// <summary>
    /// Always 0 here, unlike Enemy, whose thisSpeed reports its current Speed.
    /// </summary>
    public float thisSpeed
    {
        get
        {
            return 0f;
        }
    }

    Transform ISilentDamaged.transform
    {
        get
        {
            return gameObject.transform;
        }
    }

    GameObject ISilentDamaged.gameObject
    {
        get
        {
            return gameObject;
        }
    }

    /// <summary>
    /// A pooled chopper runs this on every reuse, so the sprite choice, the laser timer and the
    /// loop sound restart with each spawn.
    /// </summary>
    private void OnEnable()
    {
        SetSprite();
        countTimeBulletLazer = 0.1f;
        // With no SoundManager instance the loop sound is skipped, but sprite and timer are still
        // set.
        if (!SoundManager.Instance) return;
        SoundManager.Instance.PlaySoundLoop(SoundType.Chopper);
    }

    private void OnDisable()
    {
        if (!SoundManager.Instance) return;
        SoundManager.Instance.StopSoundLoop();
    }

    private void Update()
    {
        Move();
        RotateBody();
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // Layer 10 carries plain bullets. Damage is applied only when a health bar is assigned,
        // because ReceiveDamage writes to HealthBar_Script without a check.
        if (other.gameObject.layer == 10/*Layer.name_Bullet*/)
        {

            Bullet bullet = other.GetComponent<Bullet>();
            // Bullets flagged onMe are ignored entirely and stay active.
            if (bullet.onMe) return;
            if (HealthBar_Script)
            {
                ReceiveDamage(bullet.damage);
            }
            // A bullet without goThrough is used up by deactivating it, even when no damage was
            // dealt for lack of a health bar.
            if (!bullet.goThrough) other.gameObject.SetActive(false);
        }
        else if (other.gameObject.layer == GameConfig.LAYER_BULLET_DRONE)
        {
            if (HealthBar_Script)
            {
                int damage = other.gameObject.GetComponent<BulletDrone>().damage;
                ReceiveDamage(damage);
            }
        }
    }

    protected void OnTriggerStay2D(Collider2D other)
    {
        if (other.gameObject.layer == GameConfig.LAYER_BULLET_DRONE)
        {
            if(HealthBar_Script)
            {
                // Example: at 60 fps each frame removes about 0.0167, so after the entry hit a
                // bullet that stays lands about ten more hits per second.
                countTimeBulletLazer -= Time.deltaTime;
                if(countTimeBulletLazer <= 0)
                {
                    countTimeBulletLazer = 0.1f;
                    int damage = other.gameObject.GetComponent<BulletDrone>().damage;
                    ReceiveDamage(damage);
                }
            }
        }
    }

    protected void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.layer == GameConfig.LAYER_BULLET_DRONE)
        {            
            // Resetting here makes the next drone bullet wait a full 0.1 s before its first stay
            // tick.
            countTimeBulletLazer = 0.1f;
        }
    }

    /// <summary>
    /// Example: with m_Health 50 and m_CurrentHealth 30, a 40 damage hit clamps to 0, the bar shows
    /// 0 and Die runs. A 10 damage hit leaves 20 and a bar of 0.4.
    /// </summary>
    public void ReceiveDamage(int damage, bool noEffect = false)
    {
        m_CurrentHealth -= damage;
        if (m_CurrentHealth < 0)
        {
            m_CurrentHealth = 0;
        }

        // The float cast avoids integer division: 30 / 50 as longs gives 0, while as a float it
        // gives 0.6.
        float percent = (float)m_CurrentHealth / m_Health;
        HealthBar_Script.SetCurrentPercent(percent);
        if (m_CurrentHealth <= 0)
        {
            Die();            
        }
    }

    public virtual void Die()
    {
        // With factor 1 and no multipoint only the plain score is shown. Otherwise two labels
        // spawn: "x<factor>" in TextScore and the total in TextMultifactor.
        if(PlayerController.Instance.MulFactor == 1 && !PlayerController.Instance.CheckActiveMultipoint())
        {
            // Example: Score 10, MulFactor 1 and no multipoint show a single TextScore label
            // reading 10.
            GameObject textScore = PoolManager.Instance.GetFreeObject(PoolObject.TextScore, transform.position);
            textScore.GetComponentInChildren<MeshRenderer>().sortingLayerName = "UI";
            int amountScore = Score * PlayerController.Instance.MulFactor;
            textScore.GetComponentInChildren<TextMesh>().text = amountScore.ToString();
        }
        else
        {
            GameObject textScore = PoolManager.Instance.GetFreeObject(PoolObject.TextScore, transform.position);
            textScore.GetComponentInChildren<MeshRenderer>().sortingLayerName = "UI";
            ObscuredInt amountScore = 0;
            if (PlayerController.Instance.CheckActiveMultipoint())
            {
                textScore.GetComponentInChildren<TextMesh>().text = "x" + (PlayerController.Instance.MulFactor * (int)GameConfig.NUMBER_MULTI_POINT);
                amountScore = Score * PlayerController.Instance.MulFactor * (int)GameConfig.NUMBER_MULTI_POINT;
            }
            else
            {
                // Example: Score 10 and MulFactor 3 without multipoint show x3 in TextScore and 30
                // in TextMultifactor.
                textScore.GetComponentInChildren<TextMesh>().text = "x" + PlayerController.Instance.MulFactor;
                amountScore = Score * PlayerController.Instance.MulFactor;
            }
            
            GameObject mulFactor = PoolManager.Instance.GetFreeObject(PoolObject.TextMultifactor, transform.position);
            mulFactor.GetComponentInChildren<MeshRenderer>().sortingLayerName = "UI";
            mulFactor.GetComponentInChildren<TextMesh>().text = amountScore.ToString();
        }        

        // AscendingScore repeats the same product, so the total shown matches what is added to
        // killScore.
        AscendingScore();
        Destroy();
    }

    /// <summary>
    /// Counts the kill and adds Score times MulFactor to killScore, also multiplied by
    /// NUMBER_MULTI_POINT while multipoint is active.
    /// </summary>
    private void AscendingScore()
    {
        BattleManager.Instance.playerInfo.enemyKilled++;
        if (PlayerController.Instance.CheckActiveMultipoint())
            BattleManager.Instance.playerInfo.killScore += Score * PlayerController.Instance.MulFactor* (int)GameConfig.NUMBER_MULTI_POINT;
        else
            BattleManager.Instance.playerInfo.killScore += Score * PlayerController.Instance.MulFactor;
    }

    /// <summary>
    /// The loop sound is stopped before the explosion sound plays. Pickups and effects spawn at the
    /// current position before DestroyEnemy takes the object away.
    /// </summary>
    public void Destroy()
    {
        SoundManager.Instance.StopSoundLoop();
        SoundManager.Instance.PlayOnShoot(SoundType.Explosion);
        AchievementControl.instance.ReportValueAchievement(AchievementCategory.DestroyEnemys, 1, true, false, true);

        InitPickups();
        GameObject explosionPrefab = PoolManager.Instance.GetFreeObject(PoolObject.EnemyDead, transform.position);
        GameObject epl = PoolManager.Instance.GetFreeObject(PoolObject.ExplosionBig1, transform.position);

        // Only the EnemyDead effect is handed to EnemyGenerator; ExplosionBig1 is not added to its
        // list.
        if (explosionPrefab != null)
        {
            EnemyGenerator.Instance.AddExplosionToList(explosionPrefab);
        }

        EnemyGenerator.Instance.DestroyEnemy(gameObject);
        ShakeCamera.Instance.Shake(0);
    }

    public void InitPickups()
    {
        // Random.Range with ints excludes the upper bound, giving 0 to 99, so the mystery pickup
        // has a 1 in 100 chance and then replaces every normal drop.
        if (UnityEngine.Random.Range(0, 100) == 0)
        {
            PoolManager.Instance.GetFreeObject(PoolObject.PickupMystery, transform.position);
        }
        else if(Type == EnemyType.ArmoredTruck)
        {
            // Range(3, 7) gives 3 to 6 pickups, each type rolled separately.
            int amount = UnityEngine.Random.Range(3, 7);
            for (int i = 0; i < amount; i++)
            {
                PickUpType pickUpType = (PickUpType)BattleManager.Instance.RandomPickUpWithRatio();

                PoolObject namePrefab = BattleManager.Instance.GetNamePickUp(pickUpType);
                PoolManager.Instance.GetFreeObject(namePrefab, transform.position);
            }
        }
        else
        {
            PickUpType pickUpType = (PickUpType)BattleManager.Instance.RandomPickUpWithRatio();

            PoolObject namePrefab = BattleManager.Instance.GetNamePickUp(pickUpType);
            PoolManager.Instance.GetFreeObject(namePrefab, transform.position);
        }        
    }

    /// <summary>
    /// Must run after spawning; the level selects which row of enemy data InitInfo loads.
    /// </summary>
    public void Init(int level = 1)
    {
        m_Level = level;
        InitInfo();
    }

    #endregion

    #region Private Methods

    protected void InitInfo()
    {
        EnemyInfo curInfo = DataManager.s_Instance.GetEnemyInfoValue(Type, m_Level);
        SetHealth(curInfo.Health);
        m_Point = curInfo.Point;
        // Score is overwritten with the data's Point, so the inspector value only matters until
        // Init runs.
        Score = m_Point;
    }

    public void SetHealth(int health)
    {
        m_Health = health;
        m_CurrentHealth = m_Health;
        // A fresh health value always shows the bar as full.
        HealthBar_Script.SetCurrentPercent(1);
    }

    private void Move()
    {
        // Translate works in local space, so the chopper moves 1 unit per second along its own
        // right axis. RotateBody turns only Body, so the travel direction stays fixed.
        transform.Translate(Vector3.right * Time.deltaTime);
    }

    private void RotateBody()
    {
        GameObject player = PlayerController.Instance.gameObject;

        Vector3 vectorToTarget = player.transform.position - Body.transform.position;
        // LookRotation with -forward as up, then zeroing x and y, keeps only the z part of the
        // rotation for a flat 2D turn.
        Quaternion wantedRotation = Quaternion.LookRotation(vectorToTarget, -Vector3.forward);

        wantedRotation.x = 0f;
        wantedRotation.y = 0f;

        // With t = deltaTime, each frame at 60 fps covers about 1/60 of the remaining angle, so
        // the body eases slowly toward the player.
        Body.transform.rotation = Quaternion.Slerp(Body.transform.rotation, wantedRotation, 1 * Time.deltaTime);

        BodyShadow.transform.rotation = Body.transform.rotation;
    }

    private void SetSprite()
    {
        if (bodyLeft == null || bodyRight == null)
        {
            return;
        }

        // One index is used for all three renderers so the body halves and the daily sprite stay
        // paired. listSpriteDaily must have at least as many entries as listSpriteBody.
        int random = UnityEngine.Random.Range(0, listSpriteBody.Length);
        bodyLeft.sprite = listSpriteBody[random];
        bodyRight.sprite = listSpriteBody[random];
        daily.sprite = listSpriteDaily[random];
    }

    /// <summary>
    /// Same arithmetic as ReceiveDamage, but death goes through NoEffectDie.
    /// </summary>
    public void SilentReceiveDamage(int damage)
    {
        m_CurrentHealth -= damage;
        if (m_CurrentHealth < 0)
        {
            m_CurrentHealth = 0;
        }

        float percent = (float)m_CurrentHealth / m_Health;
        HealthBar_Script.SetCurrentPercent(percent);
        if (m_CurrentHealth <= 0)
        {
            NoEffectDie();
        }
    }

    public void NoEffectDie()
    {
        AscendingScore();
        InitPickups();
        EnemyGenerator.Instance.DestroyEnemy(gameObject);
    }

    #endregion
}

/*
 * Drives a road enemy that moves along its local down axis at a speed chosen in Init, takes damage
 * from bullets, drone fire and crashes with the player, and on death awards score and spawns
 * effects and pickups. Awake caches the health bar and rigidbody, Start measures the collider, and
 * Init must then run to set speed, health, damage and score. Damage flows through ReceiveDamage or
 * SilentReceiveDamage into Die or NoEffectDie. Die chains DieEffect, AscendingScore and Destroy,
 * and a fuel truck also kills everything nearby through DestroyNeighbor. Every speed change passes
 * through SetSpeed, which also records the value DecreaseSpeed returns to.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class Enemy : MonoBehaviour, ISilentDamaged
{
    public EnemyType Type;
    public int Score;
    /// <summary>
    /// Holds the last value passed to SetSpeed; DecreaseSpeed restores Speed from it.
    /// </summary>
    private float SpeedBefor;
    protected Rigidbody2D m_Rigidbody2D;
    protected HealthBar m_HealthBar;
    protected long m_Health;
    protected long m_CurrentHealth;
    /// <summary>
    /// Filled once in Start from the collider's world bounds; m_Height decides whether a crash with
    /// the player kills this enemy outright.
    /// </summary>
    protected float m_Width;
    protected float m_Height;
    protected int m_Level;
    /// <summary>
    /// Damage the player takes from a crash, loaded from the enemy data in InitInfo.
    /// </summary>
    protected int m_Damage;
    protected int m_Point;

    protected Collider2D m_Collider;
    private float countTimeBulletLazer;
    /// <summary>
    /// Set by IncreaseSpeedFreeze and cleared only by InitInfo. While it is set, any contact with
    /// the player or layer 9 kills this enemy.
    /// </summary>
    private bool m_IsFreezed;

    /// <summary>
    /// Gem chance threshold, compared in SpawnGem with a roll from 0 to 100.
    /// </summary>
    private ObscuredInt m_PercentGemAppear = 1;

    #region Public Methods

    /// <summary>
    /// Units per second along the local down axis, applied each frame in Update.
    /// </summary>
    public float Speed
    {
        get;
        set;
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
    public float thisSpeed
    {
        get
        {
            return Speed;
        }
    }
    public bool IsFreeze
    {
        get
        {
            return m_IsFreezed;
        }
    }

    private void Awake()
    {
        m_HealthBar = GetComponentInChildren<HealthBar>();
        m_Rigidbody2D = GetComponent<Rigidbody2D>();
    }

    /// <summary>
    /// Bounds are read once, so later changes to the collider's size do not update m_Width or
    /// m_Height.
    /// </summary>
    protected virtual void Start()
    {
        m_Collider = GetComponent<Collider2D>();

        m_Width = m_Collider.bounds.size.x;
        m_Height = m_Collider.bounds.size.y;
    }

    /// <summary>
    /// Runs on each reuse from the pool, restarting the laser tick timer and fetching the health
    /// bar again if it was missing.
    /// </summary>
    protected virtual void OnEnable()
    {
        countTimeBulletLazer = 0.1f;
        if (m_HealthBar == null)
        {
            m_HealthBar = GetComponentInChildren<HealthBar>();
        }
        if (m_Rigidbody2D)
        {
            m_Rigidbody2D = GetComponent<Rigidbody2D>();
        }
    }

    public virtual void Update()
    {
        transform.Translate(Vector3.down * Speed * Time.deltaTime);
    }

    public void Init(int level = 1)
    {
        m_Level = level;

        // Example: a roll of 2.0 with SpeedEnemyPlus 0.3 gives 2.3; an ArmyTruck then drops to
        // 1.8.
        Speed = UnityEngine.Random.Range(1.5f, 2.5f);
        Speed += BattleManager.Instance.SpeedEnemyPlus;

        if (Type == EnemyType.Dualie)
        {
            // Dualie replaces the sum outright, so SpeedEnemyPlus does not apply to it.
            Speed = UnityEngine.Random.Range(1f,2f);
        }
        else if (Type == EnemyType.ArmoredTruck || Type == EnemyType.ArmyTruck)
        {
            Speed -= .5F;
        }
        // Immortal mode overrides every type-based value with 20.
        if (PlayerController.Instance != null && PlayerController.Instance.IsImmortalMode())
        {
            Speed = 1f;
            Speed *= 20f;
        }
        
        // Passing through SetSpeed makes SpeedBefor match the starting speed.
        SetSpeed(Speed);
        InitInfo();
    }

    /// <summary>
    /// Clears any freeze left from an earlier life of this pooled object before loading health,
    /// damage and points.
    /// </summary>
    protected void InitInfo()
    {
        m_IsFreezed = false;

        EnemyInfo curInfo = DataManager.s_Instance.GetEnemyInfoValue(Type, m_Level);

        SetHealth(curInfo.Health);
        m_Damage = curInfo.Damage;
        m_Point = curInfo.Point;
        Score = m_Point;
    }

    public void SetSpeed(float speed)
    {
        Speed = speed;
        SpeedBefor = Speed;
    }

    /// <summary>
    /// Calls SetSpeed with the current Speed, which copies it into SpeedBefor. It runs by Invoke 2
    /// s after a crash.
    /// </summary>
    private void ResetSpeed()
    {
        SetSpeed(Speed);
    }

    /// <summary>
    /// Both Speed and SpeedBefor become 20, because SetSpeed records the new value.
    /// </summary>
    public void IncreaseSpeed()
    {
        Speed = 1f;
        Speed *= 20f;
        SetSpeed(Speed);
        
    }
    /// <summary>
    /// Marks the enemy frozen and sets both Speed and SpeedBefor to 10.
    /// </summary>
    public void IncreaseSpeedFreeze()
    {
        m_IsFreezed = true;
        Speed = 1f;
        Speed *= 10f;
        SetSpeed(Speed);

    }
    /// <summary>
    /// Speed returns to whatever value last went through SetSpeed.
    /// </summary>
    public void DecreaseSpeed()
    {
        Speed = SpeedBefor;
        SetSpeed(Speed);        
    }

    protected virtual void SetHealth(EnemyType type)
    {
        
    }

    /// <summary>
    /// Sets the full health, fills current health from it and shows a full bar when one exists.
    /// </summary>
    public virtual void SetHealth(int health)
    {
        m_Health = health;
        m_CurrentHealth = m_Health;
        if (m_HealthBar != null)
        {
            m_HealthBar.SetCurrentPercent(1);
        }
    }

    protected virtual void OnTriggerEnter2D(Collider2D other)
    {
        // A DeleteCar trigger removes the enemy through Destroy, without score or labels. Dualie
        // ignores it.
        if (other.gameObject.tag == "DeleteCar")
        {
            if (Type != EnemyType.Dualie)
            {
                Destroy();
            }
        }
        else if (other.gameObject.layer == /*Layer.name_Bullet*/10)
        {
            // Bullets tagged IceBullet are neither applied as damage nor deactivated here.
            if (other.gameObject.tag == "IceBullet")
            {

                return;
            }

            Bullet bullet = other.GetComponent<Bullet>();
            if (bullet.onMe) return;
            if (m_HealthBar)
            {
                ReceiveDamage(bullet.damage);
            }
            // A bullet without goThrough is deactivated even if no health bar let damage through.
            if (!bullet.goThrough)
            {
                other.gameObject.SetActive(false);
                return;
            }
        }
        else if (other.gameObject.layer == GameConfig.LAYER_BULLET_DRONE)
        {
            // Drone bullets hit once on entry and stay active; OnTriggerStay2D keeps ticking while
            // they overlap.
            if (m_HealthBar)
            {
                int damage = other.gameObject.GetComponent<BulletDrone>().damage;
                ReceiveDamage(damage);
                return;
            }
        }
    }

    protected void OnTriggerStay2D(Collider2D other)
    {
        if (other.gameObject.layer == GameConfig.LAYER_BULLET_DRONE)
        {
            if (m_HealthBar)
            {
                // Example: at 60 fps each frame removes about 0.0167, so a drone bullet that stays
                // lands about ten hits per second.
                countTimeBulletLazer -= Time.deltaTime;
                if (countTimeBulletLazer <= 0)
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
            countTimeBulletLazer = 0.1f;
        }
    }
    /// <summary>
    /// noEffect picks the death path. Example: current 30, damage 50 clamps to 0; with noEffect
    /// true NoEffectDie runs, otherwise Die.
    /// </summary>
    public void ReceiveDamage(int damage, bool noEffect = false)
    {
        m_CurrentHealth -= damage;
        if (m_CurrentHealth < 0)
        {
            m_CurrentHealth = 0;
        }

        // The float cast avoids integer division between the two longs.
        float percent = (float)m_CurrentHealth / m_Health;
        if (m_HealthBar != null)
        {
            m_HealthBar.SetCurrentPercent(percent);
        }
        if (m_CurrentHealth <= 0 && noEffect == true)
        {
            NoEffectDie();
        }
        else if (m_CurrentHealth <= 0)
        {
            Die();
        }
    }

    protected virtual void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.layer == 8/*Layer.name_Player*/)
        {
            
            // A frozen enemy simply dies on contact with the player, and this branch deals the
            // player no damage.
            if(m_IsFreezed)
            {
                Die();
            }
            else
            {
                PlayerController playerController = other.gameObject.GetComponent<PlayerController>();
                // In shadow mode the player passes through with no damage on either side.
                if (playerController && !playerController.IsShadowMode())
                {

                    PlayerController.Instance.isCollisionEnemy = true;

                    float enemyLeftX;

                    float playerTopY;

                    Vector3 playerpos = PlayerController.Instance.gameObject.transform.position;
                    playerTopY = playerpos.y;

                    float enemypos = gameObject.transform.position.y;
                    enemyLeftX = enemypos;
                    // Tests whether the player's y lies within the enemy's vertical span. Example:
                    // enemy at y 0 with height 2 spans -1 to 1, so a player at 0.5 kills it, while
                    // a player at 1.5 deals 100 damage instead.
                    if (playerTopY > enemyLeftX - m_Height / 2 && playerTopY < enemyLeftX + m_Height / 2)
                    {
                        Die();
                    }
                    else
                    {
                        ReceiveDamage(100);
                        // The pushback only happens when a Rigidbody2D was cached in Awake.
                        if(m_Rigidbody2D != null)
                            m_Rigidbody2D.velocity = new Vector2(0f, 0.7f);
                    }
                    // With a shield stack an enemy the crash has not killed dies too, but the
                    // player's GetDamage call still follows.
                    if (PlayerController.Instance.HasShieldStack() && gameObject.activeSelf)
                    {
                        Die();
                    }
                    // The player takes m_Damage even when the enemy has already died in this
                    // handler.
                    PlayerController.Instance.GetDamage(this.m_Damage);
                    Invoke("ResetSpeed", 2f);
                }
            }
        }
        else if(other.gameObject.layer == 9/*Layer.name_Vehicle_layer*/)
        {
           // A frozen enemy also dies on contact with layer 9.
           if(m_IsFreezed)
            {
                Die();
            }
        }
    }

    /// <summary>
    /// Counts the kill and adds Score times MulFactor to killScore, also multiplied by
    /// NUMBER_MULTI_POINT while multipoint is active.
    /// </summary>
    private void AscendingScore()
    {
        BattleManager.Instance.playerInfo.enemyKilled++;
        if (PlayerController.Instance.CheckActiveMultipoint())
        {
            BattleManager.Instance.playerInfo.killScore += Score * PlayerController.Instance.MulFactor * (int)GameConfig.NUMBER_MULTI_POINT;
        }               
        else BattleManager.Instance.playerInfo.killScore += Score * PlayerController.Instance.MulFactor;
    }

    private void DieEffect()
    {
        // Example: Score 10 and MulFactor 1 without multipoint show one label reading 10.
        // MulFactor 3 without multipoint shows x3 and 30.
        if (PlayerController.Instance.MulFactor == 1 && !PlayerController.Instance.CheckActiveMultipoint())
        {
            GameObject textScore = PoolManager.Instance.GetFreeObject(PoolObject.TextScore, transform.position);
            textScore.GetComponentInChildren<MeshRenderer>().sortingLayerName = "UI";
            ObscuredInt amountScore = Score * PlayerController.Instance.MulFactor;
            textScore.GetComponentInChildren<TextMesh>().text = amountScore.ToString();
        }
        else
        {
            GameObject textScore = PoolManager.Instance.GetFreeObject(PoolObject.TextScore, transform.position);
            textScore.GetComponentInChildren<MeshRenderer>().sortingLayerName = "UI";
            ObscuredInt amountScore = 0;
            if (PlayerController.Instance.CheckActiveMultipoint()) {
                textScore.GetComponentInChildren<TextMesh>().text = "x" + (PlayerController.Instance.MulFactor * (int)GameConfig.NUMBER_MULTI_POINT);
                amountScore = Score * PlayerController.Instance.MulFactor * (int)GameConfig.NUMBER_MULTI_POINT;
            }
            else
            {
                textScore.GetComponentInChildren<TextMesh>().text = "x" + PlayerController.Instance.MulFactor;
                amountScore = Score * PlayerController.Instance.MulFactor;
            }
                
            GameObject mulFactor = PoolManager.Instance.GetFreeObject(PoolObject.TextMultifactor, transform.position);
            mulFactor.GetComponentInChildren<MeshRenderer>().sortingLayerName = "UI";
            mulFactor.GetComponentInChildren<TextMesh>().text = amountScore.ToString();
        }
    }

    public virtual void Die(bool immortalmode = false)
    {
        // Labels and score come first, then Destroy hands the object to EnemyGenerator. The
        // type-specific explosions below still spawn at the same position.
        DieEffect();
        
        AscendingScore();
        Destroy();   
        
        // With immortalmode true the fuel truck and army truck extras are skipped.
        if (immortalmode)
            return;

        if (Type == EnemyType.FuelTruck)
        {
            PoolManager.Instance.GetFreeObject(PoolObject.ExplosionBig, transform.position);
            PoolManager.Instance.GetFreeObject(PoolObject.ExplosionBig1, transform.position);
            ShakeCamera.Instance.Shake(0);
            // This can chain: a fuel truck in range runs its own Die and DestroyNeighbor in turn.
            DestroyNeighbor();
            
        }
        else if(Type == EnemyType.ArmyTruck)
        {
            PoolManager.Instance.GetFreeObject(PoolObject.ExplosionBig, transform.position);
            ShakeCamera.Instance.Shake(0);
        }
    }

    public void Destroy()
    {
        // Trucks get the explosion sound; every other type gets a random car explosion sound from
        // the CarExplosion range.
        if (Type == EnemyType.FuelTruck || Type == EnemyType.ArmyTruck)
        {
           SoundManager.Instance.PlayOnShoot(SoundType.Explosion);
        }
        else
        {
           SoundManager.Instance.PlayOnShootRandom(SoundType.CarExplosion1, SoundType.CarExplosion4);
        }
        
        InitPickups();
        GameObject explosionPrefab = PoolManager.Instance.GetFreeObject(PoolObject.EnemyDead, transform.position);

        if (explosionPrefab != null)
        {
            EnemyGenerator.Instance.AddExplosionToList(explosionPrefab);
        }

        EnemyGenerator.Instance.DestroyEnemy(gameObject);
    }

    public void DestroyNeighbor()
    {
        // Collects every collider on the Enemy layer within 4 units. Each one carrying Enemy or
        // UserCarController gets Die, and a collider with both gets both calls.
        float range = 4f;
        Vector2 center = new Vector2(transform.position.x, transform.position.y);

        int layerMask = LayerMask.GetMask("Enemy");

        Collider2D[] hitColliders = Physics2D.OverlapCircleAll(center, range, layerMask);
        foreach (Collider2D collider in hitColliders)
        {
            Enemy enemy = collider.gameObject.GetComponent<Enemy>();
            if (enemy)
            {
                enemy.Die();
            }
            UserCarController userCarController = collider.gameObject.GetComponent<UserCarController>();
            if (userCarController)
            {
                userCarController.Die();
            }
        }
    }

    /// <summary>
    /// Maps Type to a prefab name; any type not listed falls back to WeakCar.
    /// </summary>
    protected string GetEnemyName()
    {
        string namePrefab = "WeakCar";
        switch (Type)
        {
            case EnemyType.WeakCar:
                namePrefab = "WeakCar";
                break;
            case EnemyType.MediumCar:
                namePrefab = "MediumCar";
                break;
            case EnemyType.StrongCar:
                namePrefab = "StrongCar";
                break;
            case EnemyType.FuelTruck:
                namePrefab = "FuelTruck";
                break;
            case EnemyType.ArmoredTruck:
                namePrefab = "ArmoredTruck";
                break;
            case EnemyType.PoliceCar:
                namePrefab = "PoliceCar";
                break;
            case EnemyType.AmbulanceCar:
                namePrefab = "AmbulanceCar";
                break;
            case EnemyType.Taxi:
                namePrefab = "Taxi";
                break;
            case EnemyType.StrongCar2:
                namePrefab = "StrongCar2";
                break;
            case EnemyType.StrongCar3:
                namePrefab = "StrongCar3";
                break;
            case EnemyType.Dualie:
                namePrefab = "Dualie";
                break;
            case EnemyType.ArmyTruck:
                namePrefab = "ArmyTruck";
                break;
            case EnemyType.Train:
                namePrefab = "Train";
                break;
        }
        return namePrefab;
    }

    public void InitPickups()
    {
        int amount = 1;
        if (Type == EnemyType.ArmoredTruck)
        {
            // Range(3, 7) gives 3 to 6 pickups; an ArmyTruck always drops 3 and other types drop
            // 1.
            amount = UnityEngine.Random.Range(3, 7);
        }
        else if (Type == EnemyType.ArmyTruck)
        {
            amount = 3;
        }

        for (int i = 0; i < amount; i++)
        {
            PickUpType pickUpType = (PickUpType)BattleManager.Instance.RandomPickUpWithRatio();            
            if (pickUpType == PickUpType.Immortal)
            {
                // An Immortal roll becomes a Coin when the player is already immortal or has
                // scored under 100.
                if (PlayerController.Instance.IsImmortalMode() || BattleManager.Instance.playerInfo.score < 100f)
                {
                    pickUpType = PickUpType.Coin;
                }
            }
            PoolObject namePrefab = BattleManager.Instance.GetNamePickUp(pickUpType);
            // When the pool returns no object for the rolled pickup, a coin is spawned instead.
            if (PoolManager.Instance.GetFreeObject(namePrefab, transform.position, true, false) == null)
            {
                PoolManager.Instance.GetFreeObject(PoolObject.PickupCoin, transform.position);
            }
        }

        // The gem roll happens once per call, however many pickups dropped.
        SpawnGem();
    }

    private void SpawnGem()
    {
        // Integer Range(0, 101) gives 0 to 100, 101 outcomes; with a threshold of 1 only a roll of
        // 0 passes, a chance of about 1 in 101.
        ObscuredInt randomPercent = UnityEngine.Random.Range(0, 101);
        if(randomPercent < m_PercentGemAppear)
        {
            PoolManager.Instance.GetFreeObject(PoolObject.PickupGem, transform.position);
        }
    }

    public void EnableSlow()
    {
        // Example: Speed 2 gives 1.3. The enemy moves one frame's step at that speed, and Speed
        // itself is left unchanged.
        float SpeedSlow = Speed - (Speed * 35) / 100;
        transform.Translate(Vector3.down * SpeedSlow * Time.deltaTime);
        
        // Cancelling first means repeated calls push DisableSlow back to one second after the
        // latest call.
        CancelInvoke("DisableSlow");
        Invoke("DisableSlow", 1);
    }

    private void DisableSlow()
    {
        // Calls SetSpeed with the current Speed, which copies it into SpeedBefor.
        SetSpeed(Speed);
    }

    #endregion

    #region ISilentDamaged implementation

    /// <summary>
    /// Same arithmetic as ReceiveDamage, but death always goes through NoEffectDie.
    /// </summary>
    public void SilentReceiveDamage(int damage)
    {
        m_CurrentHealth -= damage;
        if (m_CurrentHealth < 0)
        {
            m_CurrentHealth = 0;
        }

        float percent = (float)m_CurrentHealth / m_Health;
        if (m_HealthBar != null)
        {
            m_HealthBar.SetCurrentPercent(percent);
        }
        if (m_CurrentHealth <= 0)
        {
            NoEffectDie();
        }
    }

    /// <summary>
    /// Shows labels, adds score and drops pickups. It skips the death sound, the EnemyDead effect,
    /// the truck explosions and DestroyNeighbor.
    /// </summary>
    public void NoEffectDie()
    {
        AscendingScore();
        DieEffect();
        InitPickups();
        EnemyGenerator.Instance.DestroyEnemy(gameObject);
    }
    #endregion
}

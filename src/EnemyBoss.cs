/*
 * Base class for bosses. Init sets health and damage from the boss level and the player's level
 * and upgrades, or from the world boss values; trigger callbacks turn bullet hits and drone beam
 * contact into ReceiveDamage calls. ReceiveDamage updates the health bar and, at zero health,
 * marks the boss dead and runs Explosions; a world boss then submits its death, while other bosses
 * call Destroy three seconds later to hide the group, spawn coin and gem pickups and add score.
 * Subclasses supply sprites, extra death effects and InitBossSpecial.
 */
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using UnityEngine;

public class EnemyBoss : MonoBehaviour, ISilentDamaged
{
	[SerializeField]
	protected GameObject bossGroup;
	[SerializeField]
	protected HealthBar healthBar;
	[SerializeField]
	protected GameObject particleSmoke;
	[SerializeField]
	protected int HpBase = 4000;
	[SerializeField]
	protected int HpByLevel = 3000;
	[SerializeField]
	protected int HpByUserLevel = 100;
	[SerializeField]
	protected int bonusCoinMin = 5;
	[SerializeField]
	protected int bonusCoinMax = 15;
	[SerializeField]
	protected int bonusGemMax = 2;
	[SerializeField]
	protected int bonusGemMin;
	[SerializeField]
	protected int bonusScore = 500;
	[SerializeField]
	protected int m_Health = 4000;
	[SerializeField]
	protected int m_CurrentHealth = 4000;

	protected int m_UserLevel;
	protected int Level;
	protected int bossDamage;
	protected Rigidbody2D m_Rigidbody2D;
	protected Collider2D m_Collider2D;
	protected bool m_IsDie;
	protected Animator m_Animator;

    public float thisSpeed { get {return 0;} }

    public bool doneAppear;
    public bool doneFirstMove;

	protected float countTimeBulletLazer = 0.1f;

    Transform ISilentDamaged.transform => this.gameObject.transform;
    GameObject ISilentDamaged.gameObject => this.gameObject;

    protected virtual void Awake()
	{
		//default
		if (bossGroup == null)
		{
			// Destroy hides bossGroup, so it defaults to this object when unset.
			bossGroup = this.gameObject;
		}
		m_Rigidbody2D = GetComponent<Rigidbody2D>();
		m_Collider2D = GetComponent<Collider2D>();
		m_Animator = GetComponent<Animator>();
	}

	//boss init data
	public virtual void Init(int LevelBossIn, int currentHeal = 0)
	{
		if (BattleManager.Instance.WorldBoss)
		{
			// World bosses take health from the arguments and always use sprite 4.
			SetHealth(LevelBossIn,currentHeal);
			SetSpriteBoss(4);
		}
		else
		{
			int exp = (int)BattleManager.Instance.playerInfo.experience;
			m_UserLevel = BattleManager.Instance.getPlayerLvlbyExp(exp);
			this.Level = LevelBossIn;
			// With the default fields, Level 2 and user level 10 give 4000 + 6000 + 1000 = 11000
			// health.
			SetHealth(HpBase + Level * HpByLevel + m_UserLevel * HpByUserLevel);
			SetSpriteBoss(Level);
		}

		if (BattleManager.Instance.WorldBoss)
		{
			bossDamage = SingletonSingle<WorldBossController>.s_Instance.BossDamage;
		}
		else
		{
			// E.g. Level 2 and upgrade level 3 give 50 + 4 + 3 = 57.
			bossDamage = 50 + Level * 2 + BattleManager.Instance.GetPlayerUpgradeLevel();
		}
	}

	protected virtual void OnEnable()
	{
		countTimeBulletLazer = 0.1f;
		if (particleSmoke)
		{
			particleSmoke.SetActive(false);
		}
		if (healthBar)
		{
			// Hidden until ReceiveDamage first shows it.
			healthBar.frame.SetActive(false);
		}
		m_IsDie = false;
    }

	protected virtual void OnDisable()
	{
		// Cancels the pending explosions and the delayed Destroy if the boss is disabled first.
		CancelInvoke();
	}

    //nhung con boss khac nhau
	protected virtual void SetSpriteBoss(int Level)
	{
	}

	public void SetHealth(int health, int currentHeal =0)
	{
        if (BattleManager.Instance.WorldBoss)
        {
            m_Health = health;
            m_CurrentHealth = currentHeal;
            // A world boss resumes from currentHeal, e.g. 5000 of 20000 shows a quarter-full bar.
            healthBar.SetCurrentPercent((float)m_CurrentHealth/(float)m_Health);
        }
        else
        {
            m_Health = health;
            m_CurrentHealth = m_Health;
            healthBar.SetCurrentPercent(1);
        }
        
    }

	private void Start()
	{
	}

	protected void OnTriggerEnter2D(Collider2D other)
	{
		if (other.gameObject.layer == 10 && other.CompareTag("Bullet"))
		{
			if (healthBar)
			{
				Bullet component = other.GetComponent<Bullet>();
				// Bullets flagged onMe are ignored.
				if (component.onMe == true)
				{
					return;
				}
				int damage = component.damage;
				ReceiveDamage(damage);
				// Bullets that go through stay active after hitting.
				if (!component.goThrough)
				{
					other.gameObject.SetActive(false);
				}

				GameObject effectBossHurt = PoolManager.Instance.GetFreeObject(PoolObject.EffectBossHurt, other.gameObject.transform.position, true, true);
				// Parented so the hurt effect moves with the boss.
				effectBossHurt.transform.SetParent(this.transform);
			}
		}
	}

	protected void OnTriggerStay2D(Collider2D other) 
	{
		if(other.gameObject.layer == GameConfig.LAYER_BULLET_DRONE && healthBar)
		{
			// One timer serves all drone beams and each overlapping beam drains it in its own
			// callback, so two beams reach zero twice as fast; whichever beam's callback hits zero
			// deals its damage.
			countTimeBulletLazer -= Time.deltaTime;
			if(countTimeBulletLazer <= 0)
			{
				countTimeBulletLazer = 0.1f;
				int dame = other.gameObject.GetComponent<BulletDrone>().damage;
				ReceiveDamage(dame);

				GameObject effectBossHurt = PoolManager.Instance.GetFreeObject(PoolObject.EffectBossHurt, other.gameObject.transform.position, true, true);
				effectBossHurt.transform.SetParent(this.transform);
			}
		}
	}

	protected void OnTriggerExit2D(Collider2D other) 
    {
		if (other.gameObject.layer == GameConfig.LAYER_BULLET_DRONE) 
		{
			// Leaving resets the timer so the next contact waits a full 0.1 seconds.
			countTimeBulletLazer = 0.1f;
        }
    }

	public virtual void ReceiveDamage(int damage)
	{
		if (m_IsDie)
			return;

		if (BattleManager.Instance.WorldBoss)
		{
			// No damage while a world boss with the newboss preference at 1 has not finished
			// appearing.
			if(doneAppear == false && PlayerPrefs.GetInt("newboss") == 1)
            {
				return;
            }

			Debug.Log("damage with no bonus " + damage);
			Debug.Log("damage bonus " + BattleManager.Instance.BonusDamageEffect + "%");
			// Bonus is a percentage: 100 damage with a 25 bonus becomes 125, which is also added
			// to the world boss damage total.
			damage += Mathf.RoundToInt(damage * (BattleManager.Instance.BonusDamageEffect/100f));
			Debug.Log("damage after bonus " + damage);
			BattleManager.Instance.CountDamageWorldBoss += damage;
		}
		healthBar.frame.SetActive(true);
		this.m_CurrentHealth -= damage;
		if (this.m_CurrentHealth < 0)
		{
			this.m_CurrentHealth = 0;
		}
		float num = (float)this.m_CurrentHealth / (float)this.m_Health;
		num = Mathf.Clamp(num, 0f, 1f);
		// Smoke turns on at 30 percent health or below.
		if (num <= 0.3f && this.particleSmoke)
		{
			this.particleSmoke.SetActive(true);
		}
		this.healthBar.SetCurrentPercent(num);
		if (this.m_CurrentHealth <= 0)
		{
            if (BattleManager.Instance.WorldBoss)
            {
				SingletonSingle<WorldBossController>.s_Instance.SubmitBossDie();
                // m_IsDie is set before Explosions so further hits return at the top.
                m_IsDie = true;
                Explosions();
				InGameManager.Instance.Show_Save_Me();
            }
            else
            {
                EnemyGenerator.Instance.SaveLevelBoss();
                m_IsDie = true;
                Explosions();
                // Three seconds lets the six explosions, the last at 2.5 seconds, play first.
                Invoke("Destroy", 3f);
            }
		}
	}

	protected virtual void Explosions()
	{
		for (int i = 0; i < 6; i++)
		{
			// Explosions at 0, 0.5, 1, 1.5, 2 and 2.5 seconds.
			float time = (float)i / 2f;
			Invoke("Explosion_Object", time);
		}
	}

	private void Explosion_Object()
	{
        SoundManager.Instance.PlayOnShoot(SoundType.EnemyDie);
        PoolManager.Instance.GetFreeObject(PoolObject.EnemyDead, new Vector3(this.transform.position.x + UnityEngine.Random.Range(-1f, 1f), this.transform.position.y + UnityEngine.Random.Range(-1f, 1f), 0f), true, true);
	}

	protected virtual void Destroy()
	{
		bossGroup.SetActive(false);
		SoundManager.Instance.PlayBackgroundMusic();
		SoundManager.Instance.PlayOnShoot(SoundType.EnemyDie);
		SoundManager.Instance.PlayOnShoot(SoundType.Explosion);
		PoolManager.Instance.GetFreeObject(PoolObject.ExplosionBig, base.transform.position, true, true);
        PoolManager.Instance.GetFreeObject(PoolObject.ExplosionBig1, base.transform.position, true, true);
        // Integer Random.Range excludes the max, so the defaults give 5 to 14 coins, each a 50/50
        // pick between the two coin types, at world positions x -2 to 2, y 1 to 3.
        int num = UnityEngine.Random.Range(bonusCoinMin, bonusCoinMax);
		for (int i = 0; i < num; i++)
		{
			float x = UnityEngine.Random.Range(-2f, 2f);
			float y = UnityEngine.Random.Range(1f, 3f);
			bool flag = UnityEngine.Random.Range(0, 2) != 0;
			if (flag)
			{
				PoolManager.Instance.GetFreeObject(PoolObject.PickupCoin10, new Vector3(x, y, 0f), true, true);
			}
			else
			{
				PoolManager.Instance.GetFreeObject(PoolObject.PickupCoin, new Vector3(x, y, 0f), true, true);
			}
		}
		int num2 = UnityEngine.Random.Range(this.bonusGemMin, this.bonusGemMax);
		for (int j = 0; j < num2; j++)
		{
			PoolManager.Instance.GetFreeObject(PoolObject.PickupGem, new Vector3(UnityEngine.Random.Range(-2f, 2f), UnityEngine.Random.Range(1f, 3f), 0f), true, true);
		}
		PlayerInfo playerInfo = BattleManager.Instance.playerInfo;
		// E.g. bonusScore 500 at Level 3 adds 1500.
		playerInfo.killScore = (ObscuredLong)((long)playerInfo.killScore + bonusScore * Level);
		EnemyGenerator.Instance.IsBossVisible = false;
		ShakeCamera.Instance.Shake(0f);
        AchievementControl.instance.ReportValueAchievement(AchievementCategory.DestroyBoss, 1L, true, false, true);
        EnemyGenerator.Instance.totalBossDestroy++;
    }

    public void SilentReceiveDamage(int damage)
    {
        ReceiveDamage(damage);
    }

    public void NoEffectDie()
    {
        Debug.Log("No effect die on boss");
    }

    public virtual void InitBossSpecial ()
	{
	}

    public virtual IEnumerator IEInitBossSpecial()
    {
        yield return null;
    }
}

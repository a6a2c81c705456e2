/*
 * Drives a rival car that drifts down the screen. It loses health to player bullets, drone bullets
 * and crashes, and when destroyed it drops pickups and asks enemyUserManager for the next rival.
 * OnEnable sets its health from base hp, the player's upgrade level and the rival's rank, then
 * shows the car model matching the rival's color. Each hit updates the health bar as a fraction of
 * that starting health.
 */
using UnityEngine;

public class UserCarController : MonoBehaviour
{
	public EnemyUserManager enemyUserManager;
	public HealthBar m_HealthBar;
	public float hp;
	private float m_CurrentHealth;
	private float hpMax;
	private float m_Height;
	public int m_Damage;

	protected Rigidbody2D m_Rigidbody2D;
	public CarModelGroup carGroup;
	public CarModel carModelCurrent;
	public float userCarHpByPlayerLevel = 50f;

	private void Awake()
    {

	}

	private void OnEnable()
    {
        // For example, with hp 100, upgrade level 2 and 50 per level, health is 200. Rank 3 then
        // adds 50 × (5 − 3) = 100, giving 300. Ranks of 5 and above add nothing.
        m_CurrentHealth = hp + BattleManager.Instance.GetPlayerUpgradeLevel() * userCarHpByPlayerLevel;
        if (enemyUserManager.enemyRank < 5)
        {
            m_CurrentHealth += userCarHpByPlayerLevel * (5 - enemyUserManager.enemyRank);
        }
        hpMax = m_CurrentHealth;

        m_Rigidbody2D = GetComponent<Rigidbody2D>();
		m_Rigidbody2D.velocity = new Vector2(0, -0.25f);
		ShowCar();
	}

	void Start()
	{
		Collider2D col = GetComponent<Collider2D>();
		// m_Height is the collider's vertical extent. OnCollisionEnter2D uses it to tell a
		// side-by-side crash from a front or rear one.
		m_Height = col.bounds.size.y;
	}

	void ShowCar()
	{
		int colorNumber = enemyUserManager.enemyCarColor;
		int carIndex = carGroup.DetectCarModelByColor((CarColorEnum)colorNumber);
		for (int i = 0; i < carGroup.carList.Length; i++)
		{
			carGroup.carList[i].gameObject.SetActive(i == carIndex);
		}

		carModelCurrent = carGroup.carList[carIndex];
		carModelCurrent.Init(false, false, false, (CarColorEnum)colorNumber, true, true, false, false);
	}

	public float Speed
	{
		get; set;
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		// Bullets only hurt the car while a health bar is assigned. Bullets that are not goThrough
		// are deactivated on impact.
		if (other.gameObject.layer == 10 && m_HealthBar)
		{
			Bullet bullet = other.GetComponent<Bullet>();
			ReceiveDamage(bullet.damage);
			if (!bullet.goThrough)
			{
				other.gameObject.SetActive(false);
			}
		}

		if (other.gameObject.layer == GameConfig.LAYER_BULLET_DRONE && m_HealthBar)
        {
			int damage = other.gameObject.GetComponent<BulletDrone>().damage;
			ReceiveDamage(damage);
		}
	}

	private void OnCollisionEnter2D(Collision2D other)
	{
		if (other.gameObject.layer == 8)
		{
			PlayerController.Instance.isCollisionEnemy = true;

			float heightPlayer = PlayerController.Instance.gameObject.transform.position.y;
			float heightEnemy = gameObject.transform.position.y;
			// If the player's y lies within the car's height, the car dies outright. For example,
			// with the car at y 0 and height 2, any player y strictly between −1 and 1 kills it.
			// Otherwise the car takes 100 damage, bounces upward and resumes drifting after one
			// second.
			if (heightPlayer > heightEnemy - m_Height / 2 && heightPlayer < heightEnemy + m_Height / 2)
			{
				Die();
			}
			else
			{
				ReceiveDamage(100);
				m_Rigidbody2D.velocity = new Vector2(0, 0.7f);
				Invoke("MoveDown", 1f);
			}
			
			// A shield stack kills the car whatever the hit angle, unless the crash has already
			// killed it.
			if(PlayerController.Instance.HasShieldStack() && gameObject.activeSelf)
            {
                Die();
            }
			// The player takes damage and the drift reset is scheduled whichever branch ran.
			PlayerController.Instance.GetDamage(m_Damage);
			Invoke("ResetSpeed", 2f);
		}
	}

	public void ReceiveDamage(int damage)
	{
		m_CurrentHealth -= damage;

		// Health is clamped at zero, so the bar's percent never goes negative. For example, 250
		// damage against 100 remaining leaves 0, which triggers Die.
		if (m_CurrentHealth < 0)
		{
			m_CurrentHealth = 0;
		}

		float percent = (float)m_CurrentHealth / hpMax;
		if (m_HealthBar)
		{
			m_HealthBar.SetCurrentPercent(percent);
		}

		if (m_CurrentHealth <= 0)
		{
			Die();
		}
	}

	public void Die()
	{
		AchievementControl.instance.ReportValueAchievement(AchievementCategory.Killplayer, 1, true, false, true);
		
		// Rank 0 drops 3 gems, rank 1 drops 2, and ranks 2 to 5 drop 1. Rank 6 and above drops
		// three PickupCoin10 instead.
		if (enemyUserManager.enemyRank < 6)
        {
            int amountCoin = 1;
            if (enemyUserManager.enemyRank < 3)
            {
                amountCoin = 3 - enemyUserManager.enemyRank;
            }
            for (int i = 0; i < amountCoin; ++i)
            {
                PoolManager.Instance.GetFreeObject(PoolObject.PickupGem, transform.position, true, true);
            }
        }
        else
        {
            int amountCoin = 3;
            for (int i = 0; i < amountCoin; ++i)
            {
                PoolManager.Instance.GetFreeObject(PoolObject.PickupCoin10, transform.position, true, true);
            }
        }
		
		ShakeCamera.Instance.Shake(0f);
		PoolManager.Instance.GetFreeObject(PoolObject.EnemyDead, transform.position, true, true);
		SoundManager.Instance.PlayOnShoot (SoundType.EnemyDie);
		EnemyGenerator.Instance.deleteCar.SetActive (false);
		// The next rival is requested before this car deactivates itself.
		enemyUserManager.InitNextEnemy ();
		gameObject.SetActive(false);
	}

	#region Reset speed

	void EnableSlow()
	{
		// The car slows by 35%; for example, a Speed of 4 gives 2.6. Cancelling first makes a
		// repeated slow restart the one-second recovery.
		float _speedSlow = Speed - ((Speed * 35f) / 100f);

		m_Rigidbody2D.velocity = Vector2.down * _speedSlow;
		CancelInvoke("DisableSlow");
		Invoke("DisableSlow", 1.0f);
	}

	void DisableSlow()
	{
		m_Rigidbody2D.velocity = Vector2.down * Speed;
	}

	void MoveDown()
	{
		m_Rigidbody2D.velocity = new Vector2(0, -0.25f);
	}

	void ResetSpeed()
	{
		// This restores the fixed slow drift of −0.25, not Speed.
		MoveDown();
	}

	#endregion
}

/*
 * Drives a tank boss: an animator plays on enable until StopAnimation turns it off, while Update
 * slides the tank sideways between x -1.72 and 1.72. Init arms the turret, sets the gem cap from
 * the level and starts the tank sound that Destroy stops. Reaching a limit reverses direction and
 * queues a further reversal 5 to 10 seconds later.
 */
using DG.Tweening;
using UnityEngine;

public class BossTank : EnemyBoss
{
    public Turret bossTurret;
    public SpriteRenderer SpriteBody;
    public SpriteRenderer SpriteTurret;
    public string[] listSpriteBody;
    public string[] listSpriteTurret;

	// Float
	private float mSpeedMove;
	private float mLimit_Left;
	private float mLimit_Right;

    protected override void OnEnable()
    {
    	base.OnEnable();
    	m_Animator.enabled = true;
    }

	protected override void Awake()
	{
		base.Awake();
		GetPositionLimit();
	}

	public override void Init(int LevelBossIn, int currentHeal = 0)
	{
		base.Init(LevelBossIn, currentHeal);
        this.mSpeedMove = 1f;
        if (!BattleManager.Instance.WorldBoss)
        {
            this.bossTurret.Init();
            this.bossTurret.SetDamage(this.bossDamage);
        }
        else
        {
            if (BattleManager.Instance.WorldBoss && PlayerPrefs.GetInt("newboss") == 0)
            {
                this.bossTurret.Init();
                this.bossTurret.SetDamage(this.bossDamage);
            }
        }
        // Integer division truncates: Level 5 gives a cap of 2, and Destroy's
        // Random.Range(bonusGemMin, 2) stays below 2.
        this.bonusGemMax = Mathf.FloorToInt((float)(this.Level / 2));
        SoundManager.Instance.PlayTankEffect(true);
	}

	private void GetPositionLimit()
	{
		mLimit_Left = -1.72f;
		mLimit_Right = -mLimit_Left;
	}

	private void Movement()
	{
		if (m_IsDie)
			return;
		// Translate moves in local space; positive mSpeedMove heads left.
		this.transform.Translate(Vector3.left*mSpeedMove * Time.deltaTime);
		Vector3 pos = transform.position;
		if (pos.x <= mLimit_Left || this.transform.position.x >= mLimit_Right)
		{
			this.ChangeNavigaMove();
		}
	}

	private void ChangeNavigaMove()
	{
		// Each flip cancels the pending timer and starts a new one, so at most one is queued and
		// the tank may also turn around mid-track.
		this.mSpeedMove = -this.mSpeedMove;
		CancelInvoke("ChangeNavigaMove");
		Invoke("ChangeNavigaMove", Random.Range(5f, 10f));
	}

	public void StopAnimation()
	{
		m_Animator.enabled = false;
		doneFirstMove = true;
	}

	protected override void SetSpriteBoss(int Level)
	{
		// Clamped to the list range; sprites are found by name in the boss asset bundle, and a
		// name with no match leaves that sprite unchanged.
		Level = Mathf.Clamp(Level, 0, listSpriteBody.Length - 1);
		AssetBundleInGame bundle_core = SingletonTemplate<AssetBundleManager>.Instance.assetBundleInGame[AssetBundleType.Boss1.GetHashCode()];
		foreach (Object obj in bundle_core.objectList)
		{
			if (obj.name == this.listSpriteBody[Level])
			{
				this.SpriteBody.sprite = (obj as Sprite);
			}
			if (obj.name == this.listSpriteTurret[Level])
			{
				this.SpriteTurret.sprite = (obj as Sprite);
			}
		}
	}

	private void Update()
    {
        if (BattleManager.Instance.WorldBoss && doneAppear == false && PlayerPrefs.GetInt("newboss") == 1)
            return;
        Movement();
	}

	protected override void Destroy()
	{
		base.Destroy();
		SoundManager.Instance.PlayTankEffect(false);
		GoogleAnalyticsControl.instance.LogBoss(0);
    }

	protected override void Explosions()
	{
		base.Explosions();
		bossTurret.IsStopRotate = true;
    }

	public override void InitBossSpecial()
	{
		this.bossTurret.Init();
		this.bossTurret.SetDamage(this.bossDamage);
    }
}

/*
 * Runs a two-mode mech boss. OnEnable resets timers and starts MoveToFront, which flies bossGroup
 * to startPosition while Update is held off by isStarting. In mode 0, Update counts timers that
 * trigger the fire animation, hop to the next positionList point with Fly, and launch staggered
 * rocket salvos. ReceiveDamage calls SwitchMode2 at or below half health, which flies to
 * mode2Position; from then on Update only triggers slice animations. The flags m_isDuringStand and
 * m_isDuringRocket pause the timers during flights and salvos.
 */
using UnityEngine;
using System.Collections;

public class BossMech1 : EnemyBoss
{
	const string MECH_FLY = "Fly";
	const string MECH_STAND = "Stand";
	
	const string MECH_FIRE = "Fire";
	
	const string MECH_MODE2 = "Mode2";
	const string MECH_MODE1 = "Mode1";
	/// <summary>
	/// Index 0 is left and 1 is right; ShootRocket's gun number picks the same index in bigGun.
	/// </summary>
	static string[] MECH_SLICE = new string[] { "Slice_L", "Slice_R" };
	static string[] MECH_ROCKET = new string[] { "Rocket_L", "Rocket_R" };

	[Header("set sprite")]
	public SpriteRenderList[] spriteBody;
	public SpriteList[] spriteList;
	public Transform[] bigGun;
	public Transform[] positionList;
	public Transform[] rocketTargetList;
	public Transform mode2Position;
	public BossMech bossMech;
	public bool IsStopRotate;
	public float Speed = 5f;
	private float fireRateCount;
	private float moveRateCount;
	private float rocketRateCount;
	private float sliceRateCount;
	public Vector3 startPosition = new Vector3(0f, 3.2f, 0f);
	public float flySpeed = 2f;
	private float fireRate = 1.7f;
	private float moveRate = 5.5f;
	private float rocketRate = 7.5f;
	private float rocketDelayTime = .7f;
	private float sliceRate = 1.7f;
	/// <summary>
	/// m_isDuringStand is false during a Fly and true once the mech is standing.
	/// </summary>
	private bool m_isDuringRocket = false, m_isDuringStand = true;
	private int m_Mode = 0;
	private int m_CurrentPosId;
	public bool isSwitching = false;
	public GameObject particleSmoke2;
	public Transform[] BulletStart;
	public Transform[] SliceStart;
	public GameObject[] bulletSlice;

	private float m_RawLerp;
	private float m_Lerp;
	private bool isStarting = false;

	protected override void Awake() {
		base.Awake();
		bossMech = GetComponentInParent<BossMech>();
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		moveRateCount = 0;
		fireRateCount = 0;
		rocketRateCount = 0;
		m_Mode = 0;
		m_CurrentPosId = 0;
		// Starting at sliceRate makes the first slice trigger on the first mode-1 frame while
		// standing.
		sliceRateCount = sliceRate;
		particleSmoke2.SetActive(false);
		bossMech.transform.localPosition = Vector3.zero;
		StartCoroutine(MoveToFront(startPosition));
		if (BattleManager.Instance.WorldBoss)
		{
			bossDamage = WorldBossController.s_Instance.BossDamage;
		}
		else
		{
			// For example, Level 3 with upgrade level 10 gives 25 + 15 + 10 = 50.
			bossDamage = 25 + (Level * 5) + BattleManager.Instance.GetPlayerUpgradeLevel();
		}
	}
	public override void Init(int LevelBossIn, int currentHeal = 0)
	{
		base.Init(LevelBossIn, currentHeal);
	}

	protected override void SetSpriteBoss(int id)
	{
		bossMech.SetSprite(id);
	}

	void Update()
	{
		if (BattleManager.Instance.WorldBoss && !doneAppear && PlayerPrefs.GetInt("newboss") == 1) {
			return;
		}
		if (BattleManager.Instance.IsPause || m_IsDie || !PlayerController.Instance.IsPlay || isStarting)
		{
			return;
		}
		Look();
		
		if (m_Mode == 1) {
			if (m_isDuringStand) {
				sliceRateCount += Time.deltaTime;
				if (sliceRateCount >= sliceRate) {
					sliceRateCount = 0;
					int i = Random.Range(0, MECH_SLICE.Length);
					m_Animator.SetTrigger(MECH_SLICE[i]);
				}
			}
			// Mode 1 returns here, so the fire, move and rocket timers stop for good.
			return;
		}

		if (m_isDuringStand && !m_isDuringRocket) {
			fireRateCount += Time.deltaTime;
			if (fireRateCount >= fireRate) {
				fireRateCount = 0;
				m_Animator.SetTrigger(MECH_FIRE);
			}
		}

		// The move timer pauses during a salvo, while the rocket timer below keeps counting even
		// during flights.
		if (!m_isDuringRocket) {
			moveRateCount += Time.deltaTime;
		}
		if (moveRateCount >= moveRate) {
			moveRateCount = 0;
			Move();
		}

		rocketRateCount += Time.deltaTime;
		if (rocketRateCount >= rocketRate) {
			rocketRateCount = 0;
			ShootRocket();
		}
	}

	/// <summary>
	/// Gun 0 targets the list in order and gun 1 in reverse, 0.7 s apart. With 3 targets, the shots
	/// go at 0, 0.7 and 1.4 s. The shot scheduled last clears m_isDuringRocket.
	/// </summary>
	void ShootRocket()
	{
		m_isDuringRocket = true;
		int gun = Random.Range(0, 2);
		if (gun == 0) {
			for (int i = 0; i < rocketTargetList.Length; i++) {
				bool last = i == (rocketTargetList.Length - 1);
				float delay = i * rocketDelayTime;
				StartCoroutine(TargetRocket(gun, rocketTargetList[i].position, last, delay));
			}
		} else {
			for (int i = rocketTargetList.Length - 1; i >= 0; i--) {
				bool last = i == 0;
				float delay = (rocketTargetList.Length - 1 - i) * rocketDelayTime;
				StartCoroutine(TargetRocket(gun, rocketTargetList[i].position, last, delay));
			}
		}
	}

	IEnumerator TargetRocket(int gun, Vector3 pos, bool last = false, float delay = 0f)
	{
		yield return new WaitForSeconds(delay);
		Vector3 direction = pos - bigGun[gun].position;
		// Vector3.back is used as the up axis, and the x and y parts are zeroed, so the rocket
		// faces its target in the screen plane.
		Quaternion q = Quaternion.LookRotation(direction, Vector3.back);
		q.x = 0f;
		q.y = 0f;
		m_Animator.SetTrigger(MECH_ROCKET[gun]);
		SoundManager.Instance.PlayOnShoot(SoundType.Rocket);
		GameObject bullet = PoolManager.Instance.GetFreeObject(PoolObject.MechRocket, bigGun[gun].position, true, true);
		TankBullet tankBullet = bullet.GetComponent<TankBullet>();
		// Rockets deal twice bossDamage.
		tankBullet.damage = bossDamage * 2;
		tankBullet.transform.rotation = q;
		if (last) {
			m_isDuringRocket = false;
		}
	}
	
	void Move()
	{
		m_CurrentPosId++;
		// The id is incremented before use, so the first Move goes to positionList[1] and then
		// wraps around.
		int id = m_CurrentPosId % positionList.Length;
		Vector3 pos = positionList[id].position;

        m_isDuringStand = false;
        StartCoroutine(Fly(pos, true));
	}

	void Switched()
	{
		m_isDuringStand = true;
	}

	public void SwitchMode2()
	{
		if (!m_isDuringStand || m_Mode == 1) {
			return;
		}

		m_Mode = 1;
		m_isDuringStand = false;
		StartCoroutine(Fly(mode2Position.position, false));
		bossMech.anim.SetTrigger(MECH_MODE2);
		// Standing resumes after 2 seconds even if the flight has not ended; the flight's end leaves
		// it as it is.
		this.Invoke("Switched", 2f);
	}

	IEnumerator MoveToFront(Vector3 pos)
	{
		isStarting = true;
		m_Animator.SetTrigger(MECH_FLY);
		// The step is the fraction of the path covered per fixed step. Because each Lerp starts
		// from the current position, the mech closes in faster than that. If it is already at pos,
		// the step is infinite and the loop ends after one pass.
		float step = flySpeed / (bossGroup.transform.position - pos).magnitude * UnityEngine.Time.fixedDeltaTime;
    	float t = 0;
		while (t <= 1f) {
			t += step; // Goes from 0 to 1, incrementing by step each time
			bossGroup.transform.position = Vector3.Lerp(bossGroup.transform.position, pos, t); // Move objectToMove closer to b
			yield return new WaitForFixedUpdate();
		}
		m_Animator.SetTrigger(MECH_STAND);
		yield return new WaitForFixedUpdate();
		// The final assignment removes any leftover gap from the Lerp.
		bossGroup.transform.position = pos;
		isStarting = false;
		doneFirstMove = true;
	}

	/// <summary>
	/// Moves the bossMech transform rather than bossGroup, so hops are relative moves of the mech
	/// inside the group.
	/// </summary>
	IEnumerator Fly(Vector3 pos, bool standing = true)
	{
		m_Animator.SetTrigger(MECH_FLY);
		float step = flySpeed / (bossMech.transform.position - pos).magnitude * UnityEngine.Time.fixedDeltaTime;
    	float t = 0;
		while(t <= 1f) {
			t += step; // Goes from 0 to 1, incrementing by step each time
			bossMech.transform.position = Vector3.Lerp(bossMech.transform.position, pos, t); // Move objectToMove closer to b
			
			yield return new WaitForFixedUpdate();
		}
		m_Animator.SetTrigger(MECH_STAND);
		yield return new WaitForFixedUpdate();
		bossMech.transform.position = pos;
		// A flight that does not end standing leaves standing to its caller.
		if (standing) {
			m_isDuringStand = true;
		}
	}

	/// <summary>
	/// Aims at the player. m_RawLerp is never reset, so after 1 / Speed seconds the rotation snaps
	/// to the player every frame.
	/// </summary>
	private void Look()
	{
		if (m_IsDie)
        {
            return;
        }

		m_RawLerp += Time.deltaTime * Speed;
		m_Lerp = Mathf.Min(m_RawLerp, 1f);
		Vector3 direction = PlayerController.Instance.GetPosition() - transform.position;
		Quaternion q = Quaternion.LookRotation(direction, Vector3.forward);
		q.x = 0f;
		q.y = 0f;
		transform.rotation = Quaternion.Slerp(transform.rotation, q, m_Lerp);
	}

	/// <summary>
	/// Reuses the fixed bulletSlice object for the left or right side instead of a pooled one. It
	/// aims 180 degrees from the mech's own rotation and deals three times bossDamage.
	/// </summary>
	public void Slice(int id)
	{
		if (m_IsDie)
        {
            return;
        }
		Vector3 direction = PlayerController.Instance.GetPosition() - transform.position;
		Quaternion q = Quaternion.LookRotation(direction, Vector3.forward);
		q.x = 0f;
		q.y = 0f;
		SoundManager.Instance.PlayOnShoot(SoundType.Slice1);
		GameObject bullet = bulletSlice[id];
		bullet.transform.position = SliceStart[id].position;
		bullet.SetActive(true);
		TankBullet tankBullet = bullet.GetComponent<TankBullet>();
		tankBullet.damage = bossDamage * 3;
		tankBullet.transform.eulerAngles = transform.eulerAngles + 180f * Vector3.forward;
	}

	public void Fire()
	{
		if (m_IsDie)
        {
            return;
        }
		Vector3 direction = PlayerController.Instance.GetPosition() - transform.position;
		Quaternion q = Quaternion.LookRotation(direction, Vector3.forward);
		q.x = 0f;
		q.y = 0f;

		SoundManager.Instance.PlayOnShoot(SoundType.Machinegun1);
		// Each BulletStart point gets one pooled bullet dealing bossDamage, aimed 180 degrees from
		// the mech.
		for (int i = 0; i < BulletStart.Length; i++)
		{
			GameObject bullet = PoolManager.Instance.GetFreeObject(PoolObject.MechGun, BulletStart[i].position, true, true);
			TankBullet tankBullet = bullet.GetComponent<TankBullet>();
			tankBullet.damage = bossDamage;
			tankBullet.transform.eulerAngles = transform.eulerAngles + 180f * Vector3.forward;
		}
	}

	public override void ReceiveDamage(int damage)
	{
		base.ReceiveDamage(damage);
		float percentDamage = (float)m_CurrentHealth / (float)m_Health;
		// SwitchMode2 returns early mid-flight or when the mech is already in mode 1, so later
		// hits below half health retry it. For example, 480 of 1000 health gives 0.48.
		if (percentDamage <= .5f) {
			SwitchMode2();
		}
		if (percentDamage <= .1f) {
			particleSmoke2.SetActive(true);
		}
	}
}

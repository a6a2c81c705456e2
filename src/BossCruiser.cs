/*
 * Runs a boss that drops in from above, patrols left and right, fires its turrets, and fires twin
 * lasers while its health is at least half. Below half health it opens a cannon and starts
 * repeated bomb runs. OnEnable resets state, starts the CruiserAppear coroutine and schedules
 * TurretFire with InvokeRepeating. Update drives Movement, LazerFire and aiming each frame, and
 * ReceiveDamage switches phases from the health ratio. The flags m_IsFireable, isMove and
 * isCanonLookAt are shared by the coroutines and invokes, and they decide which behaviours are
 * live at any moment.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BossCruiser : EnemyBoss {
    /// <summary>
    /// The values line up with indexes into turrets; Update aims index 0 every frame.
    /// </summary>
    public enum Turret {
        mid = 0,
        left = 1,
        right = 2,
    }

    [Header("Debug var")]
    public float flySpeed = -1f;
    public float speedRotation = 5f;
    public float speedMoveSlow = 0.5f;
    public int m_CanonBaseDamage = 35;
    public int m_CanonDamageByLevel = 5;
    private int m_LaserBaseDamage = 30;
    /// <summary>
    /// Outside world-boss mode, OnEnable sets bossDamage to this value plus the player's upgrade
    /// level.
    /// </summary>
    private int m_BulletBaseDamage = 30;
    [Header("set sprite")]
    public SpriteRenderList[] spriteBody;
    public SpriteList[] spriteList;
    [Header("Turrets")]
    public GameObject[] turrets;
    [Header("mode 1")]
    public Vector3 startPosition;
    public Vector3 fightPosition;
    private bool isFireLazer;
    [Header("Mode 3")]
    public Bullet lazerLeft;
    public Bullet lazerRight;
    public GameObject warningLeft;
    public GameObject warningRight;
    [Header("Canon")]
    public GameObject canon;
    public Animator aniCanon;
    public Transform posInitBulletCanon;
    [Header("Bomb Falcon Mode")]
    public GameObject shadow;
    public BoxCollider2D boxCollider;
    public GameObject effectCanon;
    public Vector3[] bombsPos;

    /// <summary>
    /// The first laser comes 5 seconds after the laser phase starts; later lasers come every 7
    /// seconds (reset in LazerFire).
    /// </summary>
    private float countTimeFireLazer = 5;
    private bool m_IsFireable = false;
    private bool m_IsOpenHead = false;
    /// <summary>
    /// TurretFire uses the first m_MaxTurret entries of turrets, so this value must not exceed
    /// turrets.Length.
    /// </summary>
    private int m_MaxTurret = 3;
    [SerializeField]
    private float m_TurretFireRate = .4f;
    private float m_CanonFireRate = 2f;
    private float m_BombRate = 10f;
    /// <summary>
    /// This stops the plane sound on the very first appearance only.
    /// </summary>
    private bool isFirstInit = true;
    private bool isCanonLookAt;
    private bool isTurretMidLookAt;
    float mLimit_Left;
    float mLimit_Right;
    private bool isMove = false;
    /// <summary>
    /// Both turret aim and cannon aim add to this in LookAt, and it is never reset. Once it reaches
    /// 1, Slerp snaps straight to the target each frame; at speedRotation 5 that happens within 0.2
    /// s.
    /// </summary>
    private float m_RawLerp;
    private float m_Lerp;
    /// <summary>
    /// This is true for the 0.8 s after the lasers turn on, and TurretFire skips new volleys during
    /// that time.
    /// </summary>
    bool m_ActiveLazer = false;
    /// <summary>
    /// Each spriteBody[j] group gets the sprite named spriteList[j].spriteName[Level] from bundle
    /// slot 4, so both arrays must match in length and spriteName must cover Level.
    /// </summary>
    protected override void SetSpriteBoss(int Level) {
        AssetBundleInGame assetBundle = AssetBundleManager.Instance.assetBundleInGame[4];
        Debug.Log ("Set sprite for cruiser");
        for (int j = 0; j < spriteBody.Length; j++) {
            for (int i = 0; i < spriteBody[j].spriteRender.Length; i++) {
                spriteBody[j].spriteRender[i].sprite = (Sprite)assetBundle.GetObjectByName(spriteList[j].spriteName[Level]);
            }
        }
    }

    /// <summary>
    /// CancelInvoke("CanonFire") drops any cannon repeat still pending from an earlier life. In
    /// world-boss mode with "newboss" set to 1, turret fire is not started here; InitBossSpecial
    /// starts it instead.
    /// </summary>
    protected override void OnEnable() {
        base.OnEnable ();
        lazerLeft.gameObject.SetActive (false);
        lazerRight.gameObject.SetActive (false);
        isMove = false;
        m_IsOpenHead = false;
        isTurretMidLookAt = true;
        m_MaxTurret = 3;
        StartCoroutine (CruiserAppear(0f));
        if (BattleManager.Instance.WorldBoss) {
            bossDamage = WorldBossController.s_Instance.BossDamage;
            if (PlayerPrefs.GetInt("newboss") == 0)
            {
                InvokeRepeating("TurretFire", 1f, m_TurretFireRate * 4);
                CancelInvoke("CanonFire");
            }
        } else {
            bossDamage = m_BulletBaseDamage + BattleManager.Instance.GetPlayerUpgradeLevel();
            InvokeRepeating("TurretFire", 1f, m_TurretFireRate * 4);
            CancelInvoke("CanonFire");
        }
    }

    protected override void Awake() {
        base.Awake ();
        mLimit_Left = -1.62f;
        // The limits are symmetric about x = 0, at ±1.62.
        mLimit_Right = -mLimit_Left;
    }

    void Movement() {
        if (m_IsDie || !isMove) {
            return;
        }
        // Clamping first makes the edge test below exact. After a flip, the next frame moves the
        // cruiser back inside, so one edge touch causes only one reversal.
        transform.Translate(Vector3.left * flySpeed * Time.deltaTime);
        transform.position = new Vector3(Mathf.Clamp(transform.position.x, mLimit_Left, mLimit_Right), transform.position.y, transform.position.z);
        if (transform.position.x <= mLimit_Left || transform.position.x >= mLimit_Right) {
            ChangeNavigaMove();
        }
    }

    /// <summary>
    /// Reverses direction and also reschedules itself 5–10 s later, so the cruiser turns mid-track
    /// as well. The cancel keeps only one timed reversal pending.
    /// </summary>
    private void ChangeNavigaMove() {
        flySpeed = -flySpeed;
    
        CancelInvoke ("ChangeNavigaMove");
        this.Invoke ("ChangeNavigaMove", Random.Range (5, 10f));
    }

    private void Update() {
        if (BattleManager.Instance.WorldBoss && !doneAppear && PlayerPrefs.GetInt("newboss") == 1)
        {
            return;
        }
        Movement();
        LazerFire();
        if (isTurretMidLookAt) {
            LookAt(turrets[0], PlayerController.Instance.gameObject);
        }
        if (isCanonLookAt) {
            LookAt(canon, PlayerController.Instance.gameObject);
        }
    }

    protected override void Destroy() {
        base.Destroy ();
        GoogleAnalyticsControl.instance.LogBoss (3);
    }

    public override void Init(int LevelBossIn, int currentHeal = 0) {
        base.Init(LevelBossIn, currentHeal);
        // Level / 2 is integer division, so Level 7 gives 3 gems.
        bonusGemMax = Mathf.FloorToInt((float)(Level / 2));
        // Each laser deals half of bossDamage, for example 30 / 2 = 15.
        lazerLeft.damage = bossDamage / 2;
        lazerRight.damage = bossDamage / 2;
    }

    private void TurretFire() {
        if (!m_IsFireable || m_IsDie || m_ActiveLazer) {
            return;
        }

        // Each call starts one delayed InitBullet per active turret; turret i fires after i *
        // m_TurretFireRate seconds.
        for (int i = 0; i < m_MaxTurret; i++) {
            StartCoroutine(InitBullet(i * m_TurretFireRate, turrets[i]));
        }
    }

    IEnumerator InitBullet(float timeWait, GameObject turret) {
        yield return new WaitForSeconds(timeWait);
        SoundManager.Instance.PlayOnShoot(SoundType.CanonBoss);
        GameObject bullet = PoolManager.Instance.GetFreeObjectById(PoolObject.CruiserBullet, true);
        bullet.transform.position = turret.transform.position;
        // The bullet is turned 180 degrees about z from the turret's own rotation.
        bullet.transform.eulerAngles = turret.transform.eulerAngles + new Vector3(0, 0, 180f); ;
        bullet.SetActive(true);
        var bulletinfo = bullet.GetComponent<Bullet>();
        bulletinfo.damage = bossDamage;
    }

    /// <summary>
    /// Fire is paused for the 2 s transform animation. The cannon then starts repeating every
    /// m_CanonFireRate seconds and begins aiming, and the turret count drops to 1 unless
    /// m_UserLevel is above 100. Last, the bomb cycle starts.
    /// </summary>
    private IEnumerator OpenHead(float timeWait) {
        m_IsFireable = false;

        SoundManager.Instance.PlayOnShoot(SoundType.Transformer);
        m_Animator.SetInteger("Mode",1);
        yield return new WaitForSeconds(2f);
       
        InvokeRepeating("CanonFire", m_CanonFireRate, m_CanonFireRate);

		canon.GetComponent<Animator>().enabled = true;
		isCanonLookAt = true;

		if (m_UserLevel > 100)
		{
			m_MaxTurret = 3;
		}
		else
		{
			m_MaxTurret = 1;
		}

		m_IsFireable = true;
        StartCoroutine(SpawnBombs(m_BombRate));
    }

    public override void ReceiveDamage(int damage)
    {
        base.ReceiveDamage(damage);
        // Health ratio 0..1; the laser phase holds at 0.5 and up, the head opens once below 0.5.
        float percentDamage = (float)m_CurrentHealth / (float)m_Health;
        if (percentDamage >= .5f) {
            isFireLazer = true;
        } else {
            isFireLazer = false;
            // The m_IsOpenHead flag makes the head open only once per life; OnEnable clears it.
            if (!m_IsOpenHead)  {
                m_IsOpenHead = true;
                StartCoroutine(OpenHead(0));
            }
        }
        if (m_CurrentHealth <= 0) {
            // This stops the entrance, bomb and laser coroutines. The repeating invokes keep
            // running, but TurretFire and CanonFire return early once m_IsDie is set.
            StopAllCoroutines();
            isCanonLookAt = false;
            isTurretMidLookAt = false;
            isMove = false;
        }
    }

    void LazerFire() {
        if (!isFireLazer) {
            return;
        }
        // The 7-second reset includes the 1-second warning before the lasers turn on.
        countTimeFireLazer -= Time.deltaTime;
        if (countTimeFireLazer < 0f) {
            countTimeFireLazer = 7f;
            SoundManager.Instance.PlayOnShoot(SoundType.Warning);
            warningLeft.SetActive(true);
            warningRight.SetActive(true);
            StartCoroutine(ActiveBulletLazer(1f));
        }
    }

    /// <summary>
    /// Waits out the warning, hides the warning markers, turns both laser objects on, then blocks
    /// turret volleys for 0.8 s.
    /// </summary>
    IEnumerator ActiveBulletLazer(float timeWait) {
        yield return new WaitForSeconds(timeWait);
        m_ActiveLazer = true;
        warningLeft.SetActive(false);
        warningRight.SetActive(false);
        lazerLeft.gameObject.SetActive(true);
        lazerRight.gameObject.SetActive(true);
        yield return new WaitForSeconds(.8f);
        SoundManager.Instance.PlayOnShoot(SoundType.CruiserLazer);
        m_ActiveLazer = false;
    }

    private void LookAt(GameObject objRotate, GameObject objTarget) {
        this.m_RawLerp += Time.deltaTime * speedRotation;
        this.m_Lerp = Mathf.Min(this.m_RawLerp, 1f);
        Vector3 axis = objTarget.transform.position - objRotate.transform.position;
        // Vector3.forward is passed as the up axis, and only the z and w parts are kept, so the
        // result turns in the screen plane.
        Quaternion a = Quaternion.LookRotation(axis, Vector3.forward);
        a.x = 0f;
        a.y = 0f;
        objRotate.transform.rotation = Quaternion.Slerp(objRotate.transform.rotation, a, this.m_Lerp);
    }

    /// <summary>
    /// The cannon fires only after the head is open and while firing is allowed. Its shell deals
    /// three times bossDamage, for example 30 × 3 = 90.
    /// </summary>
    void CanonFire() {
        if (!m_IsFireable || !m_IsOpenHead || m_IsDie) {
            return;
        }
        if (!effectCanon.activeSelf)
        {
            effectCanon.SetActive(true);
        }
        SoundManager.Instance.PlayOnShoot(SoundType.SniperGun1);
        aniCanon.SetTrigger("Fire");
        GameObject bullet = PoolManager.Instance.GetFreeObjectById(PoolObject.CruiserCanonBullet, true);
        bullet.transform.position = posInitBulletCanon.position;
        bullet.transform.eulerAngles = canon.transform.eulerAngles + new Vector3(0, 0, 180f); ;
        bullet.SetActive(true);
        var bulletinfo = bullet.GetComponent<CruiserCanonBullet>();
        // The pooled object may not carry a CruiserCanonBullet, so damage is set only when it
        // does.
        if (bulletinfo) {
            bulletinfo.damage = bossDamage * 3;
        }
    }

    /// <summary>
    /// The collider and fire stay off while the shadow sweeps from y 8 to y -14 at 10 units/s,
    /// which takes about 2.2 s. The coroutine then asks for bombs, waits 1.5 s, and lowers the
    /// cruiser at 2 units/s until y ≤ 4. After that, movement, the collider and fire are enabled.
    /// </summary>
    IEnumerator CruiserAppear(float timeWait) {
        if (timeWait > 0) {
            yield return new WaitForSeconds(timeWait);
        }
        transform.position = startPosition;
        transform.localScale = Vector3.one;
        shadow.transform.localPosition = new Vector3(0, 8f, 0);
        shadow.SetActive(true);
        boxCollider.enabled = false;
        m_IsFireable = false;
        isCanonLookAt = false;
        if (!isFirstInit) {
            SoundManager.Instance.PlayOnShoot(SoundType.Plane);
        }
        isFirstInit = false;
        while (shadow.transform.localPosition.y > -14f) {
            shadow.transform.Translate(Vector3.down * 10f * Time.deltaTime);
            yield return new WaitForEndOfFrame();
        }
        shadow.SetActive(false);
        EnemyGenerator.Instance.BossCruiserSpawnBombs(1f);
        yield return new WaitForSeconds(1.5f);
        while (transform.position.y > 4f) {
            transform.Translate(Vector3.down * 2f * Time.deltaTime);
            yield return new WaitForEndOfFrame();
        }
        isMove = true;
        boxCollider.enabled = true;
        m_IsFireable = true;
        doneFirstMove = true;
    }

    /// <summary>
    /// Each run glides to x = 0 and grows the scale by 0.015 per frame from 1 to 1.5, about 34
    /// frames. It then replays CruiserAppear, which resets position and scale, and restarts itself,
    /// so runs repeat until StopAllCoroutines on death.
    /// </summary>
    IEnumerator SpawnBombs(float timeWait) {
        yield return new WaitForSeconds(timeWait);
        m_IsFireable = false;
        isMove = false;
        // MoveTowards lands exactly on its target, so this exact comparison ends. From x = 1.62 at
        // 1 unit/s it takes about 1.6 s.
        while (transform.position.x != 0) {
            transform.position = Vector3.MoveTowards(transform.position, new Vector3(0, transform.position.y, 0), 1f * Time.deltaTime);
            yield return new WaitForEndOfFrame();
        }
        isCanonLookAt = false;
        isMove = false;
        boxCollider.enabled = false;
        while (transform.localScale.x < 1.5f) {
            transform.localScale += Vector3.one * 0.015f;
            yield return new WaitForEndOfFrame();
        }
        yield return StartCoroutine(CruiserAppear(0f));
        isCanonLookAt = true;
        StartCoroutine(SpawnBombs(m_BombRate));
    }

    /// <summary>
    /// Row i of the pattern drops after i * rate seconds, and column j uses bombsPos[j] with y set
    /// to the player's. With rate 1: columns 0, 2 and 4 drop at 0 s, columns 1 and 3 at 1 s, and
    /// column 2 at 2 s. bombsPos needs at least 5 entries.
    /// </summary>
    private void SpawnBombMyself(float rate = 1) {
        float posY = PlayerController.Instance.GetPosition().y;
        int[,] arrBomb = new int[,]{
            {1,0,1,0,1},
            {0,1,0,1,0},
            {0,0,1,0,0},
		};
        float delay = 0f;
        for (int i = 0; i < arrBomb.GetLength(0); i++) {
            for (int j = 0; j < arrBomb.GetLength(1); j++) {
                if (arrBomb[i, j] == 1) {
                    Vector3 pos = bombsPos[j];
                    pos.y = posY;
                    StartCoroutine(SpawnBomb(pos, delay));
                }
            }
            delay += rate;
        }
    }

    IEnumerator SpawnBomb(Vector3 pos, float delay) {
        yield return new WaitForSeconds(delay);
        SoundManager.Instance.PlayOnShoot(SoundType.BombFall);
        PoolManager.Instance.GetFreeObject(PoolObject.Bomb, pos, true, true);
    }

    /// <summary>
    /// Starts the same turret schedule as the normal path of OnEnable.
    /// </summary>
    public override void InitBossSpecial()
    {
        InvokeRepeating("TurretFire", 1f, m_TurretFireRate * 4);
        CancelInvoke("CanonFire");
    }
}

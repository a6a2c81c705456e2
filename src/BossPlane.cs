/*
 * Drives a plane boss: Init arms the gun and starts MoveFirt, which flies the parent object up to
 * y 3.6; after that Update sways the parent sideways, turns the body toward the player and spins
 * the propellers. Translation goes to the parent while rotation stays on this object, with the
 * shadow copying it. On death, Explosions shuts off the gun and runs three coroutines at once that
 * pull the shadow under the body, spin the plane and sink objBossPlane to y 0.
 */
using DG.Tweening;
using UnityEngine;

public class BossPlane : EnemyBoss
{
    public BossPlaneGunShip Gun;
    public GameObject Shadow;
    public GameObject propellerLeft;
    public GameObject propellerRight;
    public GameObject shadowPropellerLeft;
    public GameObject shadowPropellerRight;
    public GameObject effectFire;
    public SpriteRenderer bodyLeft;
    public SpriteRenderer bodyRight;
    public Sprite[] listSpriteBody;
    public GameObject objBossPlane;

    /// <summary>
    /// Parent transform that MoveFirt and Move translate.
    /// </summary>
    private GameObject m_ParentObject;
    private Vector3 m_Distance;
    private Quaternion m_Direction;
    // Float
    private float m_TimeMove = 2f, m_TimeStop = 3f;
    // Vector3
    private Vector3 m_VectorSpeed = new Vector3(0.01f, 0f, 0f);

    private bool mMove;
    private float m_SpeedRotatePropeller = 15f;

    public override void Init(int LevelBossIn, int currentHeal = 0)
    {
        base.Init(LevelBossIn, currentHeal);

        effectFire.SetActive(false);
        // Armed here unless this is a world boss with the newboss preference at 1, which
        // InitBossSpecial covers.
        if (!BattleManager.Instance.WorldBoss) 
        {
            Gun.gameObject.SetActive(true);
            Gun.SetDamage(bossDamage);
        }
        else
        {
            if (BattleManager.Instance.WorldBoss && PlayerPrefs.GetInt("newboss") == 0)
            {
                Gun.gameObject.SetActive(true);
                Gun.SetDamage(bossDamage);
            }
        }
        m_ParentObject = (this.transform.parent.gameObject);
        this.gameObject.transform.eulerAngles = Vector3.zero;
        //Update Shadow
        Shadow.transform.localPosition = new Vector3(0.33f, -1.68f, 0);
        mMove = false;
        StartCoroutine(MoveFirt());
    }

    //Move boss len man hin
    System.Collections.IEnumerator MoveFirt()
    {
        m_ParentObject = (this.transform.parent.gameObject);
        // MoveTowards lands exactly on its target once within one step, which ends the loop; e.g.
        // from y 0 at 2 units per second the climb takes 1.8 seconds.
        while (m_ParentObject.transform.position.y != 3.6f)
        {
            m_ParentObject.transform.position = Vector3.MoveTowards(m_ParentObject.transform.position, Vector3.up * 3.6f, 2 * Time.deltaTime);
            yield return null;
        }
        mMove = true;
        // The first leg lasts 2 seconds, half the 4-second legs Move sets later, so at a steady
        // frame rate the sway is centred on the arrival point.
        m_TimeMove = 2f;

        doneFirstMove = true;
    }

    void Update()
    {
        if (BattleManager.Instance.WorldBoss && doneAppear == false && PlayerPrefs.GetInt("newboss") == 1)
            return;
        if (PlayerController.Instance && PlayerController.Instance.CurrentPercentHealth <= 0)
            return;

        Move();
        RotationBody();
        Rotate_Propeller();
    }

    protected override void Explosions()
    {
        base.Explosions();

        Gun.gameObject.SetActive(false);
        effectFire.SetActive(true);
        StartCoroutine(Fall());
        StartCoroutine(RotateDie());
        StartCoroutine(MoveCenterScreen());
    }


    public void Move()
    {
        if (!mMove || BattleManager.Instance.IsPause || m_IsDie)
            return;
        // Moves 0.01 units per frame for m_TimeMove seconds, holds for m_TimeStop seconds, then
        // reverses.
        if (m_TimeMove > 0)
        {
            m_TimeMove -= Time.deltaTime;
            m_ParentObject.transform.position += m_VectorSpeed;
        }
        else
        {
            m_TimeStop -= Time.deltaTime;
            if (m_TimeStop < 0f)
            {
                m_TimeMove = 4f;
                m_TimeStop = 3f;
                m_VectorSpeed = m_VectorSpeed * -1;
            }
        }
    }

    public void RotationBody()
    {
        if (BattleManager.Instance.IsPause)
            return;
        // Aims at half the player's position with forward as the up hint, then zeroes x and y so
        // only the z rotation remains; the 0.01 Slerp factor turns it slowly.
        m_Distance = PlayerController.Instance.GetPosition()/2 - transform.position;
        m_Direction = Quaternion.LookRotation(m_Distance,Vector3.forward);
        m_Direction.x = 0;
        m_Direction.y = 0;
        this.transform.rotation = Quaternion.Slerp(this.transform.rotation, m_Direction, 0.01f);
        Shadow.transform.rotation = this.transform.rotation;
    }

    private void Rotate_Propeller()
    {
        if (!mMove || BattleManager.Instance.IsPause || m_IsDie)
            return;

        // 15 degrees per frame about z.
        propellerLeft.transform.Rotate(0f, 0f, m_SpeedRotatePropeller);
        propellerRight.transform.Rotate(0f, 0f, m_SpeedRotatePropeller);
        shadowPropellerLeft.transform.Rotate(0f, 0f, m_SpeedRotatePropeller);
        shadowPropellerRight.transform.Rotate(0f, 0f, m_SpeedRotatePropeller);
    }

    protected override void SetSpriteBoss(int level)
    {
        // Caps the index at the last sprite: level 7 with five sprites uses index 4.
        int index = Mathf.Min(level, listSpriteBody.Length-1);
        bodyLeft.sprite = listSpriteBody[index];
        bodyRight.sprite = listSpriteBody[index];
    }

    //end game
    System.Collections.IEnumerator Fall()
    {
        while (Shadow.transform.position != transform.position)
        {
            yield return new WaitForSeconds(0.01f);
            Shadow.transform.position = Vector3.MoveTowards(Shadow.transform.position, this.gameObject.transform.position, 0.5f * Time.deltaTime);
        }
    }

    System.Collections.IEnumerator RotateDie()
    {
        // time falls 0.01 per step, so about 300 steps of 7 degrees, roughly 2100 degrees in all,
        // each waiting at least 0.01 seconds.
        float time = 3f;
        while (time >= 0)
        {
            time -= 0.01f;
            yield return new WaitForSeconds(0.01f);
            transform.Rotate(0, 0, 7f);
        }
    }


    System.Collections.IEnumerator MoveCenterScreen()
    {
        while (objBossPlane.transform.position.y > 0)
        {
            objBossPlane.transform.position = Vector3.MoveTowards(objBossPlane.transform.position, new Vector3(objBossPlane.transform.position.x, 0, 0), 0.5f * Time.deltaTime);
            yield return new WaitForSeconds(0.01f);
        }
    }

    public override void InitBossSpecial()
    {
        Gun.gameObject.SetActive(true);
        Gun.SetDamage(bossDamage);
    }
}

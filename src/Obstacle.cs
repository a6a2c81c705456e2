/*
 * A mine or road obstacle that scrolls down at the global speed plus an extra speed set through
 * `Init` or `SetSpeed`. On player contact it calls `Die` on the player, and first removes itself
 * when the player has a shield stack. Through the trigger, an immortal player instead smashes it
 * into coins, and shadow mode ignores it. Enemies entering the trigger are destroyed or killed,
 * and a road obstacle reports an avoided hazard each time it is disabled.
 */
using UnityEngine;

public class Obstacle : MonoBehaviour {
    public ObstacleType Type;
    public float Speed { get; set; }
    public float Height { get; set; }
    private Rigidbody2D m_Rigidbody2D;

    private float SpeedTemp;

    public GameObject[] effect;

    void OnEnable()
    {
        Speed = 8f;
        // Clearing the extra speed means a re-enabled object moves at the plain global speed until
        // `Init` or `SetSpeed` sets it again.
        SpeedTemp = 0;
        BoxCollider2D coll = GetComponent<BoxCollider2D>();
        // Height is the collider's world-space height scaled by 10.
        Height = coll.bounds.size.y * 10f;
    }



    // Update is called once per frame
    void Update ()
    {
        // For example, a global speed of 10, an extra speed of 2 and a ratio of 1 move it 12 units
        // per second.
        transform.Translate(Vector3.down * (BattleManager.s_GlobalSpeed + SpeedTemp) * BattleManager.s_GlobalSpeedRatio * Time.deltaTime);
    }

    public void Init(float speed = 0)
    {
        transform.rotation = Quaternion.identity;
        SetSpeed(speed);
    }

    public void SetSpeed(float value)
    {
        SpeedTemp = value;
    }

    void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.tag == "Player")
        {
            // With a shield stack the obstacle is removed first, and `Die` is still called; what
            // happens to the player then is up to `Die`.
            if (PlayerController.Instance.HasShieldStack())
            {
                Destroy();
            }
            other.gameObject.GetComponent<PlayerController>().Die();
            // `Destroy` runs a second time only if the object is still active after `Die`.
            if (gameObject.activeSelf)
            {
                Destroy();
            }
        }
    }
    
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Player")
        {
            // A mine deactivates on any player contact before the mode checks, so it disappears
            // even when shadow mode ignores the hit.
            if (Type == ObstacleType.Mine)
            {
                gameObject.SetActive(false);
            }

            if (other.gameObject.GetComponent<PlayerController>().IsImmortalMode())
            {
                InitCoin();
                Destroy();
            }
            else
            {
                if (other.gameObject.GetComponent<PlayerController>().IsShadowMode())
                {
                    return;
                }
                if (PlayerController.Instance.HasShieldStack())
                {
                    Destroy();
                }
                other.gameObject.GetComponent<PlayerController>().Die();
            }
        }
        if (other.gameObject.tag == "Enemy")
        {
            // Both components are looked up, so an object carrying both receives both calls.
            Enemy tempEnemy = other.gameObject.GetComponent<Enemy>();
            if(tempEnemy)
            {
                tempEnemy.Destroy();
            }
            UserCarController userCarController = other.gameObject.GetComponent<UserCarController>();
            if(userCarController)
            {
                userCarController.Die();
            }
        }
    }

    public void Destroy()
    {
        PoolManager.Instance.GetFreeObject(PoolObject.EnemyDead, transform.position);

        EnemyGenerator.Instance.DestroyObstacle(gameObject);
    }

    private void InitCoin()
    {
        // The bound is rerolled on every check, so the first three passes always run and the loop
        // ends at 3, 4 or 5 coins.
        for (int i = 0; i < Random.Range(3, 6); i++)
        {
            PoolManager.Instance.GetFreeObject(PoolObject.PickupCoin, transform.position);
        }
    }

    void OnDisable()
    {
        if (Type == ObstacleType.RoadObstacle)
        {
            // Reported on every disable of a road obstacle; the null check lets scenes without an
            // achievement controller skip it.
            if(AchievementControl.instance)
                AchievementControl.instance.ReportValueAchievement(AchievementCategory.AvoidRoadHazards, 1, true, false);
        }
    }
}

public enum ObstacleType
{
    Mine,
    RoadObstacle,
}

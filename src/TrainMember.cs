/*
 * Handles one car of a Train as an Enemy whose gun is disabled and turned to 180 degrees on every
 * enable until Train calls Fire. When the car typed First dies, it makes the whole Train die.
 * Contacts on layer 8 kill or damage the car based on the player's height, then the shield rule
 * applies. Contacts with Enemy-tagged objects deal them 10000 damage.
 */
using UnityEngine;

public class TrainMember : Enemy {
    public Train train;
    public TypeTrain typeTrain;
    public Gun gun;
    public bool isRotate;
    public bool isFire;

    public float rawLerp;
    public float speedRotation;
    float m_Lerp;

    BoxCollider2D m_BoxCollider = null;

    protected override void OnEnable()
    {
        base.OnEnable();
        m_BoxCollider = GetComponent<BoxCollider2D>();
        m_BoxCollider.enabled = true;
        gun.enabled = false;
        gun.gameObject.transform.eulerAngles = new Vector3(0, 0, 180);
    }
    protected override void Start()
    {
        base.Start();
    }
    /// <summary>
    /// This empty override replaces the base Update, so no per-frame Enemy logic runs for train
    /// cars.
    /// </summary>
    public override void Update()
    {
    }
    void LookAt(GameObject objRotate, GameObject objTarget)
    {
        // rawLerp keeps growing across calls, but the blend factor is capped at 1. The extra 180
        // degrees on z turns the object to face the opposite way.
        rawLerp += Time.deltaTime * speedRotation;
        m_Lerp = Mathf.Min(rawLerp, 1);
        Vector3 dir = objTarget.transform.position - objRotate.transform.position;
        Quaternion rotation = Quaternion.LookRotation(dir, Vector3.forward);
        rotation.x = 0f; rotation.y = 0f;
        objRotate.transform.rotation = Quaternion.Slerp(rotation, rotation, m_Lerp);
        objRotate.transform.eulerAngles = new Vector3(objRotate.transform.eulerAngles.x, objRotate.transform.eulerAngles.y, objRotate.transform.eulerAngles.z + 180);
    }

    public void Fire() {
        gun.enabled = true;
    }
    public override void Die(bool immortalmode = false)
    {
        base.Die(immortalmode);
        // Train.Die in turn kills the active last car. That call comes back here only if that car
        // is also typed First.
        if (typeTrain == TypeTrain.First)
        {
            train.Die();
        }
    }
    protected override void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.layer == 8)
        {
            PlayerController.Instance.isCollisionEnemy = true;
            float playerPosY = PlayerController.Instance.gameObject.transform.position.y;
            float trainPosY = gameObject.transform.position.y;
            // With m_Height 2 and the car at y 0, a player at y 0.5 kills the car, while a player
            // at y 1.5 only triggers ReceiveDamage with 0.
            if (playerPosY > (trainPosY - m_Height / 2) && playerPosY < (trainPosY + m_Height / 2)) {
                Die();
            } else {
                ReceiveDamage(0, false);
            }
            // A shield stack makes the car die, unless the crash has already killed it; without
            // one the player takes 10000 damage.
            if (PlayerController.Instance.HasShieldStack())
            {
                if (gameObject.activeSelf)
                {
                    Die();
                }
            }else {
                PlayerController.Instance.GetDamage(10000);
            }
        }
        else if (other.gameObject.tag == "Enemy")
        {
            // This assumes every Enemy-tagged object carries an Enemy component.
            other.gameObject.GetComponent<Enemy>().ReceiveDamage(10000, false);
        }
    }
}

public enum TypeTrain
{
    First,
    Middle,
    Last,
}

/*
 * A pickup that is flung at a random velocity when enabled, 2.5 times harder if the player is
 * immortal. While the player's magnet is on, a coin, coin10 or gem within 5 units latches onto the
 * player and then glides toward them each frame.
 */
using UnityEngine;

public class PickUp : MonoBehaviour {

    private Rigidbody2D m_Rigidbody2D;
    public PickUpType Type;
    public bool isMoveTarget;
    float m_Speed = 10f;

	void Awake()
    {
        m_Rigidbody2D = GetComponent<Rigidbody2D>();
    }

    private void OnEnable()
    {
        isMoveTarget = false;
        m_Rigidbody2D.velocity = Vector2.down * 8f;
        // Picks left or right with equal odds.
        int direction = (Random.Range(0, 2) == 1) ? 1 : -1;
        float multiplier = 1f;
        if (PlayerController.Instance != null && PlayerController.Instance.IsImmortalMode())
        {
            multiplier *= 2.5f;
        }
        // For example, direction -1 with rolls 3 and 2 for an immortal player gives a velocity of
        // (-7.5, 5).
        m_Rigidbody2D.velocity = new Vector2(direction * Random.Range(1f, 5f) * multiplier, multiplier * Random.Range(1f, 5f));
    }

    void Update ()
    {
        // Once latched, it keeps following even if the magnet ends, until `OnEnable` clears the
        // flag.
        if (isMoveTarget)
        {
            MoveToPlayer();
            return;
        }
        if(PlayerController.Instance.IsUseMaget)
        {
            if (Type == PickUpType.Coin ||Type == PickUpType.Coin10 || Type == PickUpType.Gem)
            {
                Vector3 playerPos = PlayerController.Instance.transform.position;
                float dis = Vector3.Distance(transform.position, playerPos);
                if(dis > 5)
                {
                    return;
                }
                isMoveTarget = true;

            }
        }
    }

    void MoveToPlayer()
    {
        Vector3 playerPos = PlayerController.Instance.transform.position;
        // Each frame it covers `deltaTime × 10` of the remaining distance, about a sixth at 60
        // fps, so it slows as it closes in.
        transform.position = Vector3.Lerp(transform.position, playerPos, Time.deltaTime * m_Speed);
    }
}

/*
 * Moves a pooled enemy truck down the screen at a third of its speed. Once it is at or below y =
 * 5, it fires small rockets from the pool every 0.8 seconds. OnEnable resets the rocket count and
 * timer so each reuse starts fresh.
 */
using UnityEngine;

public class ArmyTruck : Enemy
{
    float m_FireTime;
    int m_RocketAmount = 4;
    private float m_FireRate = 0.8f;

    void Update()
    {
        //điều khiển thằng xe chuyển động....
        transform.Translate(-Vector3.up * Speed / 3 * Time.deltaTime);

        //xe chưa vào màn hình thì return;
        if (transform.position.y > 5)
            return;

        //xe bắn rocket
        m_FireTime -= Time.deltaTime;
        if (m_FireTime <= 0)
        {
            m_FireTime = m_FireRate;
            FireRocket();
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        m_RocketAmount = 4;
        m_FireTime = 0;
    }
    void FireRocket()
    {
        // The count drops before the check, so a count of 4 gives three rockets: it spawns at 3, 2
        // and 1, and at 0 it returns without spawning.
        m_RocketAmount--;
        if (m_RocketAmount <= 0)
            return;
        PoolManager.Instance.GetFreeObject(PoolObject.RocketSmall, transform.position, true, true);
    }
}

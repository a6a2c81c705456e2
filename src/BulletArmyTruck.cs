/*
 * Bullet that holds still for delayTime seconds after each enable, then flies like the base
 * Bullet.
 */
using UnityEngine;

public class BulletArmyTruck : Bullet
{
    public float delayTime = 0.5f;
    float m_Time = 0f;

    void OnEnable()
    {
        m_Time = 0f;
    }

    protected override void Update()
    {
        m_Time += Time.deltaTime;
        if (m_Time > delayTime)
        {
            base.Update();
        }
    }
}

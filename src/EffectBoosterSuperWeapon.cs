/*
 * On enable, fires rockets from the pool at 0.15 s intervals for about the booster's duration.
 */
using System.Collections;
using UnityEngine;

public class EffectBoosterSuperWeapon : EffectBooster 
{
    int m_NumberBullet;
    float m_TimeWait = 0.15f;

    void OnEnable()
    {
        StartCoroutine(ArrangeShoot());
    }

    IEnumerator ArrangeShoot()
    {
        m_NumberBullet = Mathf.RoundToInt(m_TimeUseBooster / m_TimeWait);
        // With m_TimeUseBooster of 3, 3 / 0.15 rounds to 20 and the loop fires 19 rockets; the
        // shake runs after shots 1, 9 and 17.
        for (int i = 0; i < m_NumberBullet-1; i++)
        {
            ExecuteShoot();
            yield return new WaitForSeconds(m_TimeWait);
            if (i % 8 == 0)
            {
                ShakeCamera.Instance.Shake(0);
            }
        }
    }

    void ExecuteShoot()
    {
        PoolManager.Instance.GetFreeObject(PoolObject.RocketBoosterSuperWeapon, transform.position,true);
    }
}

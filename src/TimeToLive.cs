/*
 * Hides or destroys its object after timeToLive seconds, or, when IsHideOutOfCamera is set, once
 * it leaves a fixed area. Objects marked IsExplosion also drift downward at the global battle
 * speed unless the battle is paused.
 */
using UnityEngine;

public class TimeToLive : MonoBehaviour
{
	[HideInInspector]
	public float realTime;
	public float timeToLive = 5f;
	public bool IsDestroy;
	public bool IsHideOutOfCamera;
	public bool IsExplosion;
	public static float mSpeedCurrent = 3f;
	public static float mSpeedExplosion = 3f;
	public bool IsItem;
	public SpriteRenderer[] spriteList;

	private void OnEnable()
	{
		realTime = timeToLive;
		// Each enable copies the shared current speed into the shared explosion speed.
		// IncreaseSpeed and DecreaseEnemiesSpeed change only the current value.
		mSpeedExplosion = mSpeedCurrent;
	}

	private bool IsOutsideCamera()
	{
		// The area counts as visible while x stays within ±3 and y within ±6.5.
		if (!(base.transform.position.y > 6.5f) && !(base.transform.position.y < -6.5f) && !(base.transform.position.x > 3f) && !(base.transform.position.x < -3f))
		{
			return false;
		}
		return true;
	}

	private void Update()
	{
		if (IsHideOutOfCamera && IsOutsideCamera())
		{
			if (IsDestroy)
			{
				Object.Destroy(base.gameObject);
				return;
			}
			else
			{
				base.gameObject.SetActive(false);
			}
		}
		realTime -= Time.deltaTime;
		if (realTime <= 0f)
		{
			// The timer is reset before hiding, so a reused object starts a full lifetime.
			realTime = timeToLive;
			if (IsDestroy)
			{
				Object.Destroy(base.gameObject);
				return;
			}
			else
			{
				base.gameObject.SetActive(false);
			}
		}
		if (IsExplosion && !BattleManager.Instance.IsPause)
		{
			base.transform.Translate(Vector3.down * BattleManager.s_GlobalSpeed * BattleManager.s_GlobalSpeedRatio * Time.deltaTime);
		}
	}

	public void IncreaseSpeed()
	{
		mSpeedCurrent = 3f;
	}

	public void DecreaseEnemiesSpeed()
	{
		mSpeedCurrent = 10f;
	}
}

/*
 * Contract for a damageable object that exposes its transform, object and speed and takes damage
 * by amount.
 */
using UnityEngine;

public interface ISilentDamaged
{
	Transform transform { get; }
	GameObject gameObject { get; }
	float thisSpeed { get; }
	void SilentReceiveDamage(int damage);
}

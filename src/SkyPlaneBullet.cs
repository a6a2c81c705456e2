/*
 * Bullet subtype whose only member is an empty Start method.
 */
using UnityEngine;

public class SkyPlaneBullet : Bullet 
{
	void Start ()
	{
		
	}
}

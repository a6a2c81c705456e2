/*
 * Rocket that re-aims before every base Bullet update: Straight points at the player's current
 * position, Static at the target from Setup, and only the z part of the rotation is kept. OnEnable
 * resets it to Static with a zero target, so Setup goes after each activation.
 */
using UnityEngine;

public class SkyPlaneRocket : Bullet
{
    public Vector3 target;
    public ShootType shootType;

    public void ResetProperties()
    {
        target = new Vector3(0f, 0f, 0f);
        shootType = ShootType.Static;
    }

    void OnEnable()
    {
        ResetProperties();
    }

    protected override void Update()
    {
        Aim();
        base.Update();
    }

    void Aim()
    {
        Vector3 dir = default(Vector3);

    	if (shootType == ShootType.Straight) 
        {
            dir = PlayerController.Instance.GetPosition() - transform.position;
        }
        else if (shootType == ShootType.Static) 
        {
            dir = target - transform.position;
        }

        Quaternion direction = Quaternion.LookRotation(dir, Vector3.back);
		direction.x = 0f;
		direction.y = 0f;
        this.transform.rotation = direction;
    }

    public void Setup(Vector3 _target, ShootType _shootType)
    {
        target = _target;
        shootType = _shootType;
    }
}

public enum ShootType
{
    Curve,
    Straight,
    Static,
}

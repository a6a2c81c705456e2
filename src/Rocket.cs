/*
 * Rocket that homes on the player for delayTime seconds after being enabled, turning with a Slerp
 * factor of speed times deltaTime and moving 3 units per second along its up axis; after that the
 * base Bullet update drives it.
 */
using UnityEngine;

public class Rocket : Bullet
{
	public Vector3 target;
	private Quaternion m_Direction;
	private float m_Time;
	public float delayTime = 0.5f;

	private void OnEnable()
    {
        Reset();
        m_Time = delayTime;
	}

    protected override void Update()
    {
	    m_Time -= Time.deltaTime;
        if (m_Time < 0)
        {
            base.Update();
        }
        else
        {
            target = PlayerController.Instance.GetPosition();
		    Vector3 b =  target - this.transform.position;
		    Quaternion rhs = Quaternion.LookRotation(b, Vector3.back);
		    rhs.x = 0f;
		    rhs.y = 0f;
            this.transform.rotation = Quaternion.Slerp(this.transform.rotation, rhs, speed * Time.deltaTime);
		    this.transform.position += this.transform.up * 3f * Time.deltaTime;
        }
	}
}

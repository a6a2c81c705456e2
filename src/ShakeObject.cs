/*
 * Oscillates the object diagonally around its starting local position, moving x and y together.
 */
using UnityEngine;

public class ShakeObject : MonoBehaviour
{
    private Vector3 pos;
    private Vector3 m_BasePos;
    public float speed = 1;

    private void Awake()
    {
        m_BasePos = transform.localPosition;
    }

    private void Update()
    {
        pos = m_BasePos;
        // The offset spans -1 to 1 unit, and speed changes only how fast it swings.
        pos.x += Mathf.Sin(Time.time * speed);
        pos.y += Mathf.Sin(Time.time * speed);

        transform.localPosition = pos;
    }
}

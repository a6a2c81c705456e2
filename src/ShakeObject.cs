using UnityEngine;

public class ShakeObject : MonoBehaviour
{
    private Vector3 pos;
    /// <summary>
    /// Scales how fast the sine cycles, not its amplitude.
    /// </summary>
    public float speed = 1;

    private void Update()
    {
        pos = transform.position;
        // Adding the same offset to x and y keeps motion diagonal.
        pos.x += Mathf.Sin(Time.time * speed);
        pos.y += Mathf.Sin(Time.time * speed);

        transform.position = pos;
    }
}

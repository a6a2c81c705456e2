using UnityEngine;

public class RotateObject : MonoBehaviour
{
    public float Speed;
    // Update is called once per frame
    void Update()
    {
        // Speed is degrees per second about local Z; negative spins the other way.
        transform.Rotate(Vector3.forward * Speed * Time.deltaTime);
    }
}

/*
 * Shakes the camera: Shake stores the current pose and a starting strength, and each Update
 * jitters position and rotation around that stored pose, lowering the strength by a fixed step
 * every frame until it is zero or below.
 */
using UnityEngine;

public class ShakeCamera : MonoBehaviour
{
    Vector3 originPosition;
    Quaternion originRotation;
    public float shake_decay;
    public float shake_intensity;

public static ShakeCamera Instance;

    void Awake()
    {
        Instance = this;
    }
    void Update()
    {
        if (shake_intensity > 0)
        {
            transform.position = originPosition + Random.insideUnitSphere * shake_intensity;
            transform.rotation = new Quaternion(
                originRotation.x + Random.Range(-shake_intensity, shake_intensity) * .2f,
                originRotation.y + Random.Range(-shake_intensity, shake_intensity) * .2f,
                originRotation.z + Random.Range(-shake_intensity, shake_intensity) * .2f,
                originRotation.w + Random.Range(-shake_intensity, shake_intensity) * .2f);
            // The step is per frame, not per second, so the default strength 0.04 with decay 0.002
            // shakes for 20 frames whatever the frame rate.
            shake_intensity -= shake_decay;
        }
        else
        {
            // Once strength runs out, the camera is set to this fixed pose every frame, not back
            // to the pose stored by Shake.
            transform.position = new Vector3(0f, 0f, -10f); 
            transform.eulerAngles = new Vector3(0, 0, 0);
        }
    }
    public void Shake(float _intensity = 0)
    {
        if (_intensity != 0)
        {
            originPosition = transform.position;
            originRotation = transform.rotation;
            shake_intensity = _intensity;
            shake_decay = 0.002f;
        }
        else
        {
            originPosition = transform.position;
            originRotation = transform.rotation;
            shake_intensity = .04f;
            shake_decay = 0.002f;
        }
    }
}

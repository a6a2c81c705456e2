/*
 * Base projectile that moves each frame along its up axis at speed units per second and
 * deactivates itself once outside x in [-3, 3], y in [-5, 5].
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{

    public int damage = 10;
    public float speed = 15f;
    public SpriteRenderer spriteRender;
    public int level = 0;
    public bool goThrough = false;
    public bool onMe;
    
    protected virtual void Update()
    {
        transform.position += transform.up * speed * Time.deltaTime;

        if (transform.position.y > 5f || transform.position.y < -5f || transform.position.x > 3f || transform.position.x < -3f)
        {
            gameObject.SetActive(false);
        }
    }

    protected virtual void Reset()
    {
        // Subclasses call this on reuse so the bullet faces its default direction again.
        this.transform.rotation = Quaternion.identity;
    }

}

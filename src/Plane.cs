/*
 * Picks a random sprite from `SprPlane` each time it is enabled and moves down at `speed` units
 * per second, independent of the battle's global speed.
 */
using UnityEngine;

public class Plane : MonoBehaviour {

    public SpriteRenderer MySprite;
    public Sprite[] SprPlane;
    public float speed = 10f;

    void OnEnable()
    {
        ChangeSpritePlane();
    }

    void Update()
    {
        transform.position += Vector3.down * speed * Time.deltaTime;
    }

    void ChangeSpritePlane()
    {
        int rand = Random.Range(0, SprPlane.Length);
        MySprite.sprite = SprPlane[rand];
    }
}

/*
 * Enemy car that, each time it is enabled from the pool, gives its left and right body renderers
 * the same randomly chosen sprite.
 */
using UnityEngine;

public class Car : Enemy
{
    public SpriteRenderer bodyLeft;
    public SpriteRenderer bodyRight;
    public Sprite[] listSpriteBody;
    protected override void Start()
    {
        base.Start();
    }
    protected override void OnEnable()
    {
        base.OnEnable();
        SetSpriteCar();
    }

    //Chọn sprite vỏ xe ngẫu nhiên
    void SetSpriteCar()
    {
        if (bodyLeft == null || bodyRight == null)
            return;
        // Random.Range with ints excludes the maximum, so every index of the array can be picked;
        // both halves use it so they match.
        int random = Random.Range(0, listSpriteBody.Length);
        bodyLeft.sprite = listSpriteBody[random];
        bodyRight.sprite = listSpriteBody[random];
    }
}

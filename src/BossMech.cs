/*
 * Holds the mech's Animator and sets a sprite on each renderer group. BossMech1 finds this
 * component in its parent and calls SetSprite with the boss level.
 */
using UnityEngine;

public class BossMech : MonoBehaviour, ISetWorldBossSprite
{
    public Animator anim;
    [Header("sprite mode1,2,3")]
    public SpriteRenderList[] spriteBody;
    public SpriteList[] spriteList;

    private void Awake()
    {
        anim = this.GetComponent<Animator>();
    }

    public void SetSprite(int id)
    {
        for (int j = 0; j < spriteBody.Length; j++) {
            for (int i = 0; i < spriteBody[j].spriteRender.Length; i++) {
                // spriteList[j].sprite must have at least id + 1 entries for every j.
                spriteBody[j].spriteRender[i].sprite = spriteList[j].sprite[id];
            }
        }
    }

    public void SetSprite()
    {
        SetSprite(4);
    }
}

/*
 * One scratch cell of the lotto panel. Each enable resets the cover and picks a random sprite set.
 * Each scratch, by click or pointer hover, moves status from -1 to 0 and then to 1, shows the next
 * sprite and reports to PanelLotto.CheckScratch; after the second scratch the button is disabled.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[Serializable]
public class ScratchSprite
{
    public Sprite[] sprite;
}

public class LottoNumber : MonoBehaviour, IPointerEnterHandler, ISelectHandler
{
    public PanelLotto panelLotto;
    public Button button;
    public Image scratch;
    public Sprite scratchDefault;
    public ScratchSprite[] scratchSprite;
    public ParticleSystem effect;
    public int currentScratch;
    public Text number;
    /// <summary>
    /// -1 means untouched, 0 half scratched and 1 done. It indexes the sprite array, so each
    /// ScratchSprite set needs at least two sprites.
    /// </summary>
    public int status = -1;

    void OnEnable()
    {
        status = -1;
        scratch.sprite = scratchDefault;
        button.interactable = true;
        currentScratch = UnityEngine.Random.Range(0, scratchSprite.Length);
    }
    
    public void Scratch()
    {
        if (status >= 1)
            return;
        SoundManager.Instance.PlayOnShoot(SoundType.Scratch);
        effect.Stop();
        effect.Play();
        status++;
        scratch.sprite = scratchSprite[currentScratch].sprite[status];
        if (status >= 1)
            button.interactable = false;
        panelLotto.CheckScratch();
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        Scratch();
    }
    
    public void OnSelect(BaseEventData eventData) { }
}

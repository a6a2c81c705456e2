/*
 * Draws one reward slot: SetInfo hides every child, SetInfoCoin shows an icon with an "x" count,
 * and SetInfoGift plays a gift reveal that ends on the gift's own icon and count. The two car
 * images are only ever hidden here.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class RewardGiftItem : MonoBehaviour
{
    public Text txtValue;
    public Image imgIcon;
    public Image imgCarLeft;
    public Image imgCarRight;
    public Image imgMask;

    public void SetInfo()
    {
        txtValue.gameObject.SetActive(false);
        imgIcon.gameObject.SetActive(false);
        imgCarLeft.gameObject.SetActive(false);
        imgCarRight.gameObject.SetActive(false);
        imgMask.gameObject.SetActive(false);
    }

    public void SetInfoCoin(BundleCollect rewardItem)
    {
        SetValue(rewardItem.typeBundle, rewardItem.valueReward, rewardItem.myIconNum);
    }

    public void SetInfoGift(BundleCollect rewardGroup , BundleGift itemGift)
    {
        imgIcon.sprite = rewardGroup.myIconNum;
        imgMask.sprite = rewardGroup.myIconNumMaskColor;
        // The mask lays the bundle's tint colour over the closed gift sprite.
        imgMask.color = rewardGroup.myMaskColor;
        imgIcon.gameObject.SetActive(true);
        imgMask.gameObject.SetActive(true);

        // Punches the rotation by 5 on each axis for 2 seconds with 10 vibrations, then swaps to
        // the open gift sprites.
        var anim = imgIcon.transform.DOPunchRotation(Vector3.one * 5, 2f, 10, 1f);
        anim.OnComplete(
            delegate ()
            {
                imgIcon.sprite = rewardGroup.myIconGiftOpen;
                imgMask.sprite = rewardGroup.myIconGiftOpenMask;
            });

        var anim2 = imgIcon.transform.DOScale(Vector3.one, 1f).SetDelay(1f);
        anim2.OnPlay(
             delegate ()
             {
                 imgIcon.gameObject.SetActive(false);
                 imgMask.gameObject.SetActive(false);

                 // Hides the gift art, then SetValue shows imgIcon again with the item sprite, so
                 // only the mask stays hidden.
                 SetValue(itemGift.typeBundle, itemGift.valueReward, itemGift.myIconNum);
             });
        var mySequence = DOTween.Sequence();
        mySequence.Append(anim);
        mySequence.Append(anim2);
        mySequence.Play();
    }

    private void SetValue(TypeBundlePack typeBundle, int valueReward, Sprite icon)
    {
        imgIcon.sprite = icon;
        imgIcon.gameObject.SetActive(true);
        // The label reads as a multiplier: a valueReward of 50 gives "x50".
        txtValue.text = "x" + valueReward.ToString();
        txtValue.gameObject.SetActive(true);
    }
}

/*
 * Shows one reward entry: a car reward puts the icon sprite on both side car images, and other
 * rewards use the single icon. The mask image appears only when a mask sprite is given, and the
 * count label turns -1 into "Full" and -2 into "Max".
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemGive : MonoBehaviour
{
    public Image imgCarLeft;
    public Image imgCarRight;
    public Image imgIcon;
    public Image imgIconMask;
    public Text txtNum;

    public void SetValue(Sprite spriteIcon, Sprite spriteMask, int num, bool isCar)
    {
        if (spriteMask != null)
        {
            imgIconMask.gameObject.SetActive(true);
            imgIconMask.sprite = spriteMask;
        }
        else
        {
            imgIconMask.gameObject.SetActive(false);
        }

        imgCarLeft.gameObject.SetActive(isCar);
        imgCarRight.gameObject.SetActive(isCar);
        imgIcon.gameObject.SetActive(!isCar);

        imgIcon.sprite = spriteIcon;
        imgCarLeft.sprite = spriteIcon;
        imgCarRight.sprite = spriteIcon;

        if (num == -1)
        {
            txtNum.text = "Full";
        }
        else if (num == -2)
        {
            txtNum.text = "Max";
        }
        else
        {
            txtNum.text = num.ToString();
        }
    }
}

/*
 * Fills one special-pack row from a SpecialPackItem, turning the sentinel amounts into words and
 * choosing between the single icon and the pair of car icons.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpecialItemUI : MonoBehaviour
{
    public Image imgIcon;
    public Text txtAmount;
    public Image imgIconCarLeft;
    public Image imgIconCarRight;

    public void SetData(SpecialPackItem specialItem)
    {
        gameObject.SetActive(true);

        // -1 reads "Full" and -2 reads "Max"; PanelSpecialPack produces -2 for cars that are
        // already unlocked. Any other value, including other negatives, is shown as a number.
        if (specialItem.amount == -1)
        {
            txtAmount.text = "Full";
        }
        else if (specialItem.amount == -2)
        {
            txtAmount.text = "Max";
        }
        else
        {
            txtAmount.text = specialItem.amount.ToString();
        }

        // Car items show the same sprite in both car images and hide the plain icon.
        if (specialItem.isCar)
        {
            imgIcon.gameObject.SetActive(false);
            imgIconCarLeft.sprite = specialItem.iconImg;
            imgIconCarRight.sprite = specialItem.iconImg;
            imgIconCarLeft.gameObject.SetActive(true);
            imgIconCarRight.gameObject.SetActive(true);
        }
        else
        {
            imgIcon.sprite = specialItem.iconImg;
            imgIcon.gameObject.SetActive(true);
            imgIconCarLeft.gameObject.SetActive(false);
            imgIconCarRight.gameObject.SetActive(false);
        }
    }
}

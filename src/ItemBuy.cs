/*
 * Holds the image, buy button and id of a shop item entry.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemBuy : MonoBehaviour
{
	public Image myImage;
	public Button btnBuy;
	public int id;
}

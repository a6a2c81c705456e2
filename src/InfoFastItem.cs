/*
 * Inspector data for one quick-buy item: visuals, gem price, free-use count, save key.
 */
using UnityEngine;
using UnityEngine.UI;

public class InfoFastItem : MonoBehaviour
{
	public GameObject objTickBuy;
	public GameObject objImageGem;
	public GameObject objImageFree;
	public RawImage bg;
	public Text txtCountFree;
	public int priceGem;
	public int countFree;
	public string keySaveFree;
}

/*
 * Runs the gem shop panel, with the same animator show and hide cycle as the coin panel. Buying
 * passes a product id from the IAP controller's list to its purchase call.
 */
using UnityEngine;

public class PackGemManager : MonoBehaviour {
	public Animator myAnim;
	public void ShowPanel()
	{
		if (SoundManager.Instance)
			SoundManager.Instance.PlayOnShoot (SoundType.MenuTrasitionIn);
		gameObject.SetActive (true);
		myAnim.SetBool ("state", true);
	}
	public void Hide()
	{
		if (SoundManager.Instance)
			SoundManager.Instance.PlayOnShoot (SoundType.MenuTrasitionOut);
		myAnim.SetBool ("state", false);
	}
	public void EventEndAnim()
	{
		gameObject.SetActive (false);
	}
	public bool getAtion()
	{
		return gameObject.activeSelf;
	}
	public void BuyIAPGem(int iapID = 1)
	{
		// iapID indexes listProducts directly, and its default is 1, not 0.
		IAPGame.IAPController.Instance.BuyProductID (IAPGame.IAPController.Instance.listProducts[iapID].idProduct);
	}
	public void BtnBack()
	{
		Hide ();
	}
}

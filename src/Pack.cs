/*
 * Holds a pack's buy button and price UI, and forwards a click to a stored callback.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class Pack : MonoBehaviour {
	public Button btnBuy;
	public Text txtPrice;
	public Text txtPriceInfo;
	public Image imgBackGround;
	public Image imgBackGroundMaskColor;
	Action m_Action;
	void InitPack(Action myAction)
	{
		m_Action = myAction;
	}
	public void ButtonClick()
	{
		// m_Action stays null until InitPack sets it, so an earlier click does nothing.
		if(m_Action != null)
			m_Action();
	}
}

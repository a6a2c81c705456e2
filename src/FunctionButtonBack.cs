/*
 * Makes the Escape key act as a back button for whichever menu or in-game panel is open. When
 * Escape is released, Update scans the menu list and then the in-game list. Each scan stops at the
 * first active object and stores its NameState state in the shared state field. ProgressButtonBack
 * then switches on that stored state and calls the matching close or back method on another
 * singleton.
 */
using UnityEngine;

public class FunctionButtonBack : MonoBehaviour {
	/// <summary>
	/// Set in Awake, so an instance that wakes later replaces an earlier one.
	/// </summary>
	public static FunctionButtonBack Instance;
	public static FunctionButtonBack GetInstance { get { return Instance; }}
	public GameObject[] ListStateObject;
	public GameObject[] ListStateObjectInGame;
	/// <summary>
	/// Written by both scans and read by ProgressButtonBack; it is never reset between presses.
	/// </summary>
	public State state;
	void Awake ()
	{
		Instance = this;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(Input.GetKeyUp(KeyCode.Escape))
		{
			CheckState ();
			// Runs after CheckState, so an active in-game panel overrides a matched menu panel
			// before the dispatch.
			CheckStateInGame ();
			ProgressButtonBack ();
		}
	}
	// Check State Of menu
	public void CheckState()
	{
		for(int index = 0; index < ListStateObject. Length; index++)
		{
			if(ListStateObject[index].activeSelf)
			{
				// Array order sets priority: if two listed panels are active, the one with the
				// lower index wins.
				state = ListStateObject[index].GetComponent<NameState>().state;
				return;
			}
		}
	}
	// Check State Of In Game
	public void CheckStateInGame()
	{
		for(int index = 0; index < ListStateObjectInGame. Length; index++)
		{
			if(ListStateObjectInGame[index].activeSelf)
			{
				state = ListStateObjectInGame[index].GetComponent<NameState>().state;
				return;
			}
		}
	}
	/// <summary>
	/// Acts on the state last stored by CheckState or CheckStateInGame; when no listed panel is
	/// open, the state from the previous press stays.
	/// </summary>
	void ProgressButtonBack ()
	{
		switch (state)
		{
		case State.PanelAbout:
			MainMenu.Instance.CloseAbout ();
			break;
		case State.PanelSetting:
			Setting.Instance.BtnClose ();
			break;
		// PanelMainMenu and PanelUpgrade both go to the same Upgrade back call.
		case State.PanelMainMenu:
			Upgrade.Instance.BtnBack();
			break;
		case State.PanelRoadShop:
			GlobalMap.s_Instance.ClosePanel();
			break;
		// PanelShop, PopupNotEnoughMoney and GamePause have no back action, so Escape does nothing
		// in those states.
		case State.PanelShop:
			break;
		case State.PanelUpgrade:
			Upgrade.Instance.BtnBack ();
			break;
		case State.PopupUpgrade:
			Upgrade.Instance.ButtonBackPopupUpgrade ();
			break;
		case State.PopupNotEnoughMoney:
			break;
		case State.PanelPaintShop:
				ColorShop.Instance.ClosePanel ();
			break;
		case State.GameOver:
			GameOver.Instance.BtnBack ();
			break;
		case State.GamePause:
			break;
		case State.GameHub:
			// From the in-game hub, Escape opens the pause screen rather than closing a panel.
			InGameManager.Instance.ShowGamePause();
			break;
		case State.PanelPickups:
			PickupUpgrade.Instance.BtnBack();
			break;
		case State.PanelSaveMe:
			SaveMe.Instance.Clock_Count_Down ();
			break;
		case State.PanelRateGame:
			GameOver.Instance.HidePanelRateGame ();
			break;
		}
	}
}

public enum State
{
	PanelAbout,
	PanelSetting,
	PanelMainMenu,
	PanelRoadShop,
	PanelShop,
	PanelUpgrade,
	PopupUpgrade,
	PopupNotEnoughMoney,
	PanelPaintShop,
	GameOver,
	GamePause,
	GameHub,
	PanelPickups,
	PanelSaveMe,
	PanelRateGame,
}

/*
 * Runs a popup that persists across scenes and shows a description whenever an UpdateUINotifyInfo
 * event is posted. Start hides the popup and registers the listener.
 */
using ObserverFramework;
using UnityEngine;
using UnityEngine.UI;

public class PopUpNotifyInfo : MonoBehaviour {
	public GameObject objPopupNotifyInfo;
	public Image imgBackground;
	public Text txtDescription;

	public static PopUpNotifyInfo Instance;

	public static PopUpNotifyInfo GetInstance
	{
		get
		{
			if (Instance != null) {
				return Instance;
			} else {
				return null;
			}
		}
	}

	/// <summary>
	/// A later copy destroys itself, so the first instance keeps the static reference and survives
	/// scene loads.
	/// </summary>
	void Awake(){
		if (Instance != null) {
			GameObject.Destroy (gameObject);
			return;
		}
		Instance = this;
		DontDestroyOnLoad (this.gameObject);
	}

	// Use this for initialization
	void Start () {
		objPopupNotifyInfo.SetActive (false);
		// The payload is cast to string, so any other type throws when the event arrives.
		this.RegisterListener (EventID.UpdateUINotifyInfo, (sender, description) => UpdateUIMissionInfo ((string)description));
	}

	public void Hide(){
		objPopupNotifyInfo.SetActive (false);
	}

	#region Event
	private void UpdateUIMissionInfo(string description){
		// Deactivating and then reactivating fires the popup's disable and enable callbacks, even
		// when it is already showing.
		Hide ();
		txtDescription.text = description;
		objPopupNotifyInfo.SetActive (true);
	}
	#endregion
}

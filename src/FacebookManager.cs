/*
 * Wraps the Facebook SDK in one persistent component that logs the player in, links the session to
 * PlayFab and shares either a store link or a screenshot. Awake keeps the first instance and
 * initializes the SDK, and later copies destroy their GameObject. Screenshot sharing runs as a
 * chain: ShareScreenshot logs in with read permissions if needed, OnLoginResult links PlayFab and
 * asks for publish permission, and OnPublishActionsResult starts TakeScreenshot, which posts a
 * JPEG to the user's photos. Every share, whether link or photo, ends in ShareCallback, which
 * reports the outcome and rewards a successful share.
 */
using System.Collections;
using Facebook.Unity;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class FacebookManager : MonoBehaviour {

	/// <summary>
	/// Set when a share has to wait for login; AuthCallback reads it to resume with ShareScreenshot
	/// and clears it on every login result.
	/// </summary>
	bool m_IsCallingShare;

	public static bool IsNeedCancelMessage;

	static FacebookManager m_Instance;
	/// <summary>
	/// Returns the instance kept by Awake; it is null until some FacebookManager has awoken.
	/// </summary>
	public static FacebookManager Instance
	{
		get {
			return m_Instance;
		}
	}
	void Awake()
	{
		if (m_Instance == null) 
		{
			m_Instance = this;
			// DontDestroyOnLoad only works on root GameObjects, so a manager nested under a parent
			// stays bound to its scene.
			if (transform.parent == null) {
				DontDestroyOnLoad (this);
			}

			// FB.Init runs once per app; if it has already run, only the app activation event is
			// sent.
			if (!FB.IsInitialized) {
				// Initialize the Facebook SDK
				FB.Init(InitCallback, OnHideUnity);
			} else {
				// Already initialized, signal an app activation App Event
				FB.ActivateApp();
			}
		}
		else if (this != m_Instance) 
		{
			// A second copy removes its whole GameObject, so only the first manager receives SDK
			// callbacks.
			Destroy (this.gameObject);
		}
	}

	private void InitCallback ()
	{
		// Called by the SDK after FB.Init; it logs the SDK state and, when a session is already
		// active, the stored user id.
		if (FB.IsInitialized) {
			// Signal an app activation App Event
			string stateFB = string.Format("FacebookManager OnInitCompleteCalled IsLoggedIn='{0}' IsInitialized='{1}'",FB.IsLoggedIn,FB.IsInitialized);
			Debug.Log(stateFB);
			FB.ActivateApp();

			if (FB.IsLoggedIn) {
				var aToken = Facebook.Unity.AccessToken.CurrentAccessToken;
				Debug.Log(aToken.UserId);
			}
		} else {
			Debug.Log("Failed to Initialize the Facebook SDK");
		}
	}

	/// <summary>
	/// Empty handler passed to FB.Init for the hide-Unity notification.
	/// </summary>
	private void OnHideUnity (bool isGameShown)
	{
	}

	private void AuthCallback (ILoginResult result)
	{
		if (FB.IsLoggedIn) 
		{
			// AccessToken class will have session details
			Debug.Log (FB.IsLoggedIn);

			var aToken = Facebook.Unity.AccessToken.CurrentAccessToken;

			Debug.Log(aToken.UserId);


			// Print current access token's granted permissions
			foreach (string perm in aToken.Permissions) {
				Debug.Log(perm);
			}

			// Resumes the pending screenshot share once the login that the share started succeeds.
			if(m_IsCallingShare)
			{
				ShareScreenshot();
			}


		} 
		else 
		{
			Debug.Log("User cancelled login");
		}

		// Cleared even on cancel, so a declined login drops the pending share.
		m_IsCallingShare = false;
	}

	/// <summary>
	/// Requests read permissions only; the result goes to OnLoginResult, which then also asks for
	/// publish permission and, on success, posts a screenshot.
	/// </summary>
	public void LoginFB()
	{
		Debug.Log ("LoginFB");
		var perms = new List<string>(){"public_profile", "email", "user_friends"};
		FB.LogInWithReadPermissions(perms, OnLoginResult);
	}

	/// <summary>
	/// Uses the same permission set, but the caller receives the result, and none of this class's
	/// follow-up steps run.
	/// </summary>
	public void LoginFB(FacebookDelegate<ILoginResult> callback)
	{
		var perms = new List<string>(){"public_profile", "email", "user_friends"};
		FB.LogInWithReadPermissions(perms, callback);
	}
	
	/// <summary>
	/// Shares a fixed link, title, description and image; ShareCallback handles the outcome, as it
	/// does for every other share here.
	/// </summary>
	public void ShareFB()
	{
		FB.ShareLink(new Uri("https://developers.facebook.com/"),
			"Riot War Highway",
			"Brilliant game",
			new Uri("http://imageshack.com/a/img908/1595/2zKwT9.png"),
			ShareCallback);
	}

	private void ShareCallback(IResult result)
	{
		// The checks run in order: null, then error text, then cancel, then a non-empty raw result
		// counts as success; an empty raw result with no error is only logged.
		if (result == null)
		{
			Debug.Log("Null");
			return;
		}
        // Some platforms return the empty string instead of null.
        if (!string.IsNullOrEmpty(result.Error))
        {
            Debug.Log("Error " + result.Error);
            NotifyInfo.Instance.SetInfo("Error. Please again later!", string.Empty, string.Empty, true, true);
        }
        else if (result.Cancelled)
        {
            Debug.Log("Cancelled " + result.Error);
        }
        else if (!string.IsNullOrEmpty(result.RawResult))
        {
            Debug.Log("Success!");
            // A success adds one ShareScreenshoot achievement step, logs analytics and, during a
            // game, reopens the share panel that ShareScreenshot hid.
            NotifyInfo.Instance.SetInfo("Share successfully", string.Empty, string.Empty, true, true);

            AchievementControl.instance.ReportValueAchievement(AchievementCategory.ShareScreenshoot, 1, true);
            GoogleAnalyticsControl.instance.LogSocialShareFB();
            if (InGameManager.Instance)
            {
                InGameManager.Instance.PanelGameOver.panelShareThisGame.ShowPanel();
            }
        }
        else
        {
            Debug.Log("Empty");
        }
	}

	public void ShareScreenshot()
	{
		// Hiding the panel before capture keeps it out of the screenshot.
		if (InGameManager.Instance)
		{
			InGameManager.Instance.PanelGameOver.panelShareThisGame.HidePanel();
		}
        if (FB.IsLoggedIn) {
			StartCoroutine (TakeScreenshot ());		
		} else {
			// Without a session, the flag marks the share as pending, and the login continues
			// through OnLoginResult, which requests publish permission before the capture.
			m_IsCallingShare = true;
			var perms = new List<string>(){"public_profile", "email", "user_friends"};
			FB.LogInWithReadPermissions(perms, OnLoginResult);
		}

	}

	//For link to PlafabCLient
	public void ShareLink()
	{
		// Shares the store link directly when logged in; otherwise it logs in first, and
		// OnLoginResultShareLink shares after linking PlayFab.
		if (FB.IsLoggedIn) 
		{
			ShareLinkFacebook();

		} 
		else 
		{
			m_IsCallingShare = true;
			var perms = new List<string>(){"public_profile", "email", "user_friends"};
			FB.LogInWithReadPermissions(perms, OnLoginResultShareLink);
		}
	}


	void OnLoginResultShareLink(IResult result)
	{
		// A null result is treated as a failure: the player sees an error and the session is
		// logged out.
		if (result == null) {
			NotifyInfo.Instance.SetInfo("Error. Please again later!", string.Empty, string.Empty, true, true);
			FB.LogOut();
			return;
		}

		if (FB.IsLoggedIn) 
		{
			Debug.Log("User login success");
			var aToken = Facebook.Unity.AccessToken.CurrentAccessToken;
			// The PlayFab account is linked with the new token before the share dialog opens.
			PlayFabsControl.s_Instance.LinkFacebookAccount(aToken.TokenString);
			ShareLinkFacebook();

		} 
		else 
		{
			Debug.Log("User cancelled login");
		}
	}

	IEnumerator TakeScreenshot()
	{
		// The size is read before the yield, so the texture matches the screen as it was when the
		// coroutine started.
		int width = Screen.width;
		int height = Screen.height;
		Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
		// ReadPixels copies from the screen buffer, which is complete only after rendering, so the
		// read waits for the end of the frame.
		yield return new WaitForEndOfFrame();
		tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
		tex.Apply();

		// Uses JPEG quality 65 on a 0 to 100 scale; the texture is destroyed right after encoding
		// because only the bytes are needed.
		byte[] screenshot = tex.EncodeToJPG(65);
		Destroy(tex);

		var wwwForm = new WWWForm();
		wwwForm.AddBinaryData("image", screenshot, "Screenshot.jpg");



		// Uploads the form's image field to the user's photos through the Graph API, and the
		// response goes to ShareCallback.
		FB.API("me/photos", HttpMethod.POST, ShareCallback,  wwwForm);
	}

	#region LOGIN_FACEBOOK
	/// <summary>
	/// A null result shows an error and logs out.
	/// </summary>
	private void OnLoginResult(IResult result)
	{
        if (result == null)
        {
            NotifyInfo.Instance.SetInfo("Error. Please again later!", string.Empty, string.Empty, true, true);
            FB.LogOut();
            return;
        }

        // After a successful read login, the token links PlayFab, and a second login requests
        // publish_actions before any upload.
        if (FB.IsLoggedIn) {
            Debug.Log("User login success");
            var token = Facebook.Unity.AccessToken.CurrentAccessToken;
            Debug.Log(token.UserId);

            PlayFabsControl.s_Instance.LinkFacebookAccount(token.TokenString);

            List<string> perms = new List<string>(){ "publish_actions"};
            FB.LogInWithPublishPermissions(perms, OnPublishActionsResult);
             } else {
                 Debug.Log("User cancelled login");
            }
        
	}

	void OnPublishActionsResult(IResult result)
	{
		// A null publish result falls back to sharing the store link instead of a screenshot.
		if (result == null) 
		{
			ShareLinkFacebook();
			return;
		}		

        if (!string.IsNullOrEmpty(result.Error)) {
            Debug.Log("Error - Check log for details\n" + result.Error);
        } else if (result.Cancelled) {
            Debug.Log("Cancelled PublishActions login - Check log for details \n"+ result.Error);
        } else if (!string.IsNullOrEmpty(result.RawResult)) {
            Debug.Log("Success login");
            StartCoroutine(TakeScreenshot());
        } else {
            Debug.Log("Empty");
        }

	}
	#endregion

	void ShareLinkFacebook()
	{
		// Shares the store page for this app's identifier under the product name; ShareCallback
		// handles the result.
		string shareTitle = Application.productName;
		string shareMessage = "Download and play now !";
		string shareImageLink = "http://i.imgur.com/CDvEpJI.png";
		FB.ShareLink(new Uri("https://play.google.com/store/apps/details?id="+Application.identifier),
			shareTitle,
			shareMessage,
			new Uri(shareImageLink),
			ShareCallback);
	}


}

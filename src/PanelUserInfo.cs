/*
 * Profile panel for the logged-in player that edits the display name and avatar, runs server
 * backup and restore behind a shared confirm dialog, and links a Facebook account. Avatars come
 * from the device image picker or the Facebook profile photo. Both paths resize into m_SelectImage
 * and set m_ChangeAvatar, which Save reads to decide on an upload. Picker events are subscribed in
 * OnEnable and removed in OnDisable, so those handlers only run while the panel is open.
 */
using System;
using System.Collections;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;

public class PanelUserInfo : UIPanelCommon
{
    public GameObject panelConfirm;
    public Text textConfirm;
    public Button buttonConfirmYes;

    public Text textUserName;
    public InputField inputUserName;
    public RawImage imageAvatar;

    public GameObject buttonBackup;
    public GameObject buttonLoad;

    /// <summary>
    /// Holds the last picked or fetched avatar, already scaled to the avatar size. Save uploads it
    /// only while m_ChangeAvatar is true.
    /// </summary>
    private Texture2D m_SelectImage;
    private bool m_ChangeAvatar;

    private void Update()
    {
        if (Input.GetKey(KeyCode.Escape))
        {
            Hide();
            return;
        }
    }

    void OnEnable()
    {
        imageAvatar.texture = PlayFabsControl.s_Instance.currentPlayer.Avatar;
        inputUserName.text = PlayFabsControl.s_Instance.currentPlayer.Name;

        PickerEventListener.onImageSelect += OnImageSelect;
        PickerEventListener.onImageLoad += OnImageLoad;
        PickerEventListener.onError += OnError;
        PickerEventListener.onCancel += OnCancel;

        // Cleared on each open so that an image chosen in an earlier session is not uploaded
        // again.
        m_ChangeAvatar = false;
    }

    void OnDisable()
    {
        // Removing the same handlers that OnEnable added keeps one subscription per open; without
        // this, each reopen would add another copy.
        PickerEventListener.onImageSelect -= OnImageSelect;
        PickerEventListener.onImageLoad -= OnImageLoad;
        PickerEventListener.onError -= OnError;
        PickerEventListener.onCancel -= OnCancel;
    }

    IEnumerator LoadImage()
    {
        Debug.Log("Load user avatar");

        // Keeps the current avatar when the social platform has no image for the local user.
        if (Social.localUser.image != null)
        {
            imageAvatar.texture = Social.localUser.image;
        }

        yield return null;
    }

    public void ResetName()
    {
        // Fills the name box with the custom login ID, and only once a login exists.
        if (PlayFabsControl.s_Instance.CustomIDLogin != string.Empty)
        {
            inputUserName.text = PlayFabsControl.s_Instance.CustomIDLogin;
        }
    }

    #region Pick Image

    private void OnImageSelect(string imgPath, ImageAndVideoPicker.ImageOrientation imgOrientation)
    {
        Debug.Log("Image Location : " + imgPath);
    }

    private void OnImageLoad(string imgPath, Texture2D tex, ImageAndVideoPicker.ImageOrientation imgOrientation)
    {
        Debug.Log("Image Location : " + imgPath);
        m_SelectImage = tex;
        // Scales the picked texture to the fixed avatar width and height before it is shown or
        // uploaded.
        TextureScale.Bilinear(m_SelectImage, PlayFabsControl.AVATAR_NEW_W, PlayFabsControl.AVATAR_NEW_H);
        imageAvatar.texture = m_SelectImage;
        m_ChangeAvatar = true;
    }

    private void OnError(string errorMsg)
    {
        Debug.Log("Error : " + errorMsg);
        NotifyInfo.Instance.SetInfo("Error! Cannot open image", string.Empty, ".", true);
    }

    private void OnCancel()
    {
        Debug.Log("Cancel by user");
    }

    public void SelectAvatar()
    {
        SoundManager.Instance.PlayOnShoot(SoundType.Click);
        ImageAndVideoPicker.AndroidPicker.BrowseImage(true, 1, 1);
    }

    #endregion

    #region Save & Logout

    public void Save()
    {
        // Local data is submitted before the login check, so a call that first has to log in
        // submits it again when Save re-runs.
        SingletonParent<BackupManager>.instance.SubmitData();
        if (PlayFabsControl.s_Instance == null)
        {
            return;
        }

        if (PlayFabsControl.s_Instance.CustomIDLogin == string.Empty)
        {
            NotifyInfo.Instance.SetInfo("Notice :", "Connecting", "to server, it may take few seconds...", true);

            // Save itself is handed to Login as its callback, which re-enters this method from the
            // top.
            PlayFabsControl.s_Instance.Login(Save);
            return;
        }

        if (m_ChangeAvatar)
        {
            PlayFabsControl.s_Instance.SetUserAvatar(m_SelectImage);
        }

        var name = inputUserName.text;
        // Only the CRLF pair is stripped; a lone line feed stays in the name.
        name = name.Replace("\r\n", string.Empty);

        // An empty name just plays the click and leaves the panel open.
        if (name == string.Empty)
        {
            SoundManager.Instance.PlayOnShoot(SoundType.Click);
        }
        else
        {
            SoundManager.Instance.PlayOnShoot(SoundType.Click);
            if (name != PlayFabsControl.s_Instance.currentPlayer.Name)
            {
                Debug.Log("Change name");
                // The request is sent only when the name differs from the stored one. On success,
                // the new name goes to the world boss record and the custom-name flag is saved as
                // 1; on failure, the player is asked for another name.
                PlayFabsControl.s_Instance.SetPlayerDisplayName(name,
                                                                 delegate
                                                                 {
                                                                     WorldBossController.s_Instance.currentUser.name = name;
                                                                     WorldBossController.s_Instance.SubmitNewName(name);
                                                                     Profile.Instance.Save(PlayFabsControl.CUSTOM_NAME_KEY, 1);
                                                                     NotifyInfo.Instance.SetInfo("Successfully updated", "username", ".", true);
                                                                 },
                                                                 delegate { NotifyInfo.Instance.SetInfo("Cannot update", "username", ". Please use another one!", true); });
            }

            // The panel closes for any non-empty name without waiting on the rename callbacks.
            this.gameObject.SetActive(false);
        }
    }

    #endregion

    #region Backup - Recovery

    public void ConfirmBackup()
    {
        SoundManager.Instance.PlayOnShoot(SoundType.Click);
        textConfirm.text = "Do you want to save data to server ?" + "\nIf one exists, it will be overwrite!";
        // Both confirm prompts share one Yes button, so earlier listeners are cleared and Yes runs
        // only the action just set.
        buttonConfirmYes.onClick.RemoveAllListeners();
        buttonConfirmYes.onClick.AddListener(BackupData);

        panelConfirm.SetActive(true);
    }

    public void BackupData()
    {
        SoundManager.Instance.PlayOnShoot(SoundType.Click);
        // Hiding the button blocks a second backup from this view.
        buttonBackup.SetActive(false);
        PlayFabsControl.s_Instance.SaveUserBackup();
        BackupManager.instance.SubmitData();
        panelConfirm.SetActive(false);
    }

    public void ConfirmLoadBackupData()
    {
        SoundManager.Instance.PlayOnShoot(SoundType.Click);
        textConfirm.text = "Do you want to load data from server ?" + "\nWarning : Local data will be override.";
        buttonConfirmYes.onClick.RemoveAllListeners();
        buttonConfirmYes.onClick.AddListener(LoadBackupData);

        panelConfirm.SetActive(true);
    }

    private void LoadBackupData()
    {
        SoundManager.Instance.PlayOnShoot(SoundType.Click);
        buttonLoad.SetActive(false);
        BackupManager.instance.RestoreData();
        panelConfirm.SetActive(false);
    }

    private void SendEmail()
    {
        string email = "support@gamestudio.example";
        string subject = MyEscapeURL("I want to recovery data");
        string body = MyEscapeURL("My username : \r\nReason to recovery : ");

        Application.OpenURL("mailto:" + email + "?subject=" + subject + "&body=" + body);
    }

    private string MyEscapeURL(string url)
    {
        return WWW.EscapeURL(url).Replace("+", "%20");
    }
    #endregion

    #region Login facebook

    public void LoginFB()
    {
        SoundManager.Instance.PlayOnShoot(SoundType.Click);
        // An existing session skips the login dialog and goes straight to linking and fetching the
        // profile.
        if (FB.IsLoggedIn)
        {
            GetProfilePhoto();
        }
        else
        {
            FacebookManager.Instance.LoginFB(OnLoginResult);
        }
    }

    private void OnLoginResult(IResult result)
    {
        // A null result means no answer at all; a result with no active session is treated as a
        // cancel.
        if (result == null)
        {
            NotifyInfo.Instance.SetInfo("Error. Please again later!", string.Empty, string.Empty, true);
            return;
        }

        if (FB.IsLoggedIn)
        {
            GetProfilePhoto();
        }
        else
        {
            Debug.LogError("User cancelled login");
        }
    }

    private void GetProfilePhoto()
    {
        Debug.Log("User login success");

        // Check user login FB with current AccessToken
        // If login successfull then link this FB account to current account which is login before
        AccessToken aToken = AccessToken.CurrentAccessToken;
        Debug.Log(aToken.UserId);
        // The token links the Facebook account to the account already logged in, before the two
        // profile requests are sent.
        PlayFabsControl.s_Instance.LinkFacebookAccount(aToken.TokenString);

        // Get FB user profile photo
        FB.API("/me/picture", HttpMethod.GET, ProfilePhotoCallback);

        // Get FB user profile info
        FB.API("/me?fields=first_name,last_name,email", HttpMethod.GET, ProfileCallback);
    }

    private void ProfilePhotoCallback(IGraphResult result)
    {
        // Follows the same path as a picker image: the photo is resized, shown and marked for
        // upload on the next Save.
        if (string.IsNullOrEmpty(result.Error) && result.Texture != null)
        {
            Debug.Log("Got User Profile Photo");
            m_SelectImage = result.Texture;
            TextureScale.Bilinear(m_SelectImage, PlayFabsControl.AVATAR_NEW_W, PlayFabsControl.AVATAR_NEW_H);
            imageAvatar.texture = m_SelectImage;
            m_ChangeAvatar = true;
        }
    }

    private void ProfileCallback(IGraphResult result)
    {
        Debug.Log(result.RawResult);

        // Profile fields are only logged; nothing here changes the player.
        var dict = result.ResultDictionary;
        if (!string.IsNullOrEmpty(result.Error) || dict == null)
        {
            return;
        }
        Debug.Log("Profile: first name: " + dict["first_name"]);
        Debug.Log("Profile: last name: " + dict["last_name"]);
        Debug.Log("Profile: id: " + dict["id"]);
        Debug.Log("Profile: email: " + (dict.ContainsKey("email") ? dict["email"] : string.Empty));
    }

    #endregion
}

/*
 * Backs up and restores the player's progress in a Firebase Realtime Database, under ROOT_NODE and
 * then the logged-in game-services user id. Awake checks Firebase dependencies and, once they are
 * available, InitFirebase sets the static root reference s_Database, which every read and write
 * uses. SubmitData uploads a new UserDataModel built from live game state. RestoreData reads that
 * node back, applies it through UserDataModel.RestoreData and then calls SyncData to refresh menus
 * and managers. When the user has no node yet, RestoreData uploads the current state instead.
 */
using System;
using UnityEngine;
using Firebase;
using Firebase.Database;
using Firebase.Extensions;
using ObserverFramework;

public class BackupManager : SingletonParent<BackupManager>
{
	public const string DATABASE_URL = "https://YOUR-FIREBASE-PROJECT-ID.firebaseio.com/";
	public  const string ROOT_NODE = "USERDATA";
	private DependencyStatus dependencyStatus = DependencyStatus.UnavailableOther;
	private static DatabaseReference s_Database;
	public override void Awake ()
	{
		base.Awake ();
		// When dependencies are not available, a fix is attempted asynchronously and InitFirebase
		// runs only if a recheck reports Available; otherwise only an error is logged and
		// s_Database stays unset.
		dependencyStatus = FirebaseApp.CheckDependencies ();
		if (dependencyStatus != DependencyStatus.Available) {
			FirebaseApp.FixDependenciesAsync ().ContinueWith (task => {
				dependencyStatus = FirebaseApp.CheckDependencies ();
				if (dependencyStatus == DependencyStatus.Available) {
					InitFirebase ();
				} else {
					Debug.LogError (
						"Could not resolve all Firebase dependencies: " + dependencyStatus);
				}
			});
		} else {
			InitFirebase ();
		}
	}
	// Use this for initialization
	void Start ()
	{
	
	}

	public void SubmitData ()
	{
		string id = GetIdBackupRestore ();
		// An empty id means no game-services login; GetIdBackupRestore has already shown a notice
		// and started a login, so nothing is written.
		if (id == string.Empty) {
			return;
		}
		UserDataModel dataModel = new UserDataModel ();
		string jsonData = JsonUtility.ToJson (dataModel);
		s_Database.Child (ROOT_NODE).Child (id).SetRawJsonValueAsync (jsonData);
	}
	public void SubmitData<T> () where T: IDataModel
	{
		string id = GetIdBackupRestore ();
		if (id == string.Empty) {
			return;
		}
        
		// Only types marked with DataModelAttribute are uploaded; the new instance captures
		// current game state in its constructor and is stored under the attribute's NodeName,
		// below the user's node.
		DataModelAttribute attribute = (DataModelAttribute)Attribute.GetCustomAttribute (typeof (T), typeof (DataModelAttribute));
		if (attribute != null) {
			System.Object obj = Activator.CreateInstance (typeof(T)); 
			s_Database.Child (ROOT_NODE).Child (id).Child (attribute.NodeName).SetValueAsync (JsonUtility.ToJson (obj));
		}
        
	}
	public void RestoreData ()
	{
		UserDataModel userData = new UserDataModel ();
		string id = GetIdBackupRestore ();
		if (id == string.Empty) {
			return;
		}
		s_Database.Child (ROOT_NODE).Child (id).GetValueAsync ().ContinueWithOnMainThread (task => {
			if (task.IsFaulted) {
				NotifyInfo.Instance.SetInfo ("Notice : ", "cannot load your data from server", ".", true, true);
			} else if (task.IsCompleted) {
				DataSnapshot snapshot = task.Result;
				// No backup exists on the server yet, so the current local state is uploaded as
				// the first backup instead of restoring anything.
				if (!snapshot.Exists) {
                    SubmitData();
                }
				else {
					userData = JsonUtility.FromJson<UserDataModel> (snapshot.GetRawJsonValue ());
					userData.RestoreData ();
					SyncData ();
				}
			}
		});
	}

	public string GetIdBackupRestore ()
	{
		string id = string.Empty;
		if (Plugin.GameServiceController.instance.isLogin) {
			id = Plugin.GameServiceController.instance.IDUserLocal;
		}
		Debug.Log ("Plugin.GameServiceController.instance.isLogin=" + Plugin.GameServiceController.instance.isLogin + " \n" + id);

		id = FormatEmailToPath (id);
		// A blank id, including one made only of spaces, shows a login notice and starts a
		// game-services login; the id is still returned to the caller.
		if (id.Trim()==string.Empty) {
            NotifyInfo.Instance.SetInfo("Notice : ", "Please login game services", ".", true, true);
            Plugin.GameServiceController.instance.Login ();
		}
		return id;
	}

	/// <summary>
	/// Runs after a successful restore so the current car group, player info UI, highscore, menu
	/// notices and battle state pick up the restored values.
	/// </summary>
	void SyncData ()
	{
		if (CarModelGroup.s_CurrentGroup) {
			CarModelGroup.s_CurrentGroup.Init (true, true);
		}
		this.PostEvent (EventID.UpdateUIPlayerInfo);
        NotifyInfo.Instance.SetInfo("Notice : ", "your data has been synced form server", ".", true, true);
        this.PostEvent (EventID.UpdateHighscore);
		MainMenu.Instance.NoticeSpin ();
		MainMenu.Instance.NoticeLotto ();
		MainMenu.Instance.SetNotifiAchievement ();
		BattleManager.Instance.Init ();

	}

	void InitFirebase ()
	{
		FirebaseApp firebaseApp = FirebaseApp.DefaultInstance;
		Firebase.Unity.Editor.FirebaseEditorExtensions.SetEditorDatabaseUrl (firebaseApp, DATABASE_URL);
		s_Database = FirebaseDatabase.DefaultInstance.RootReference;
	}

	public string FormatEmailToPath (string email)
	{
		return email.Replace (".", "_").Replace ("#", "_").Replace ("$", "_").Replace ("[", "_").Replace ("]", "_");
	}
}

/*
 * Keeps one persistent object that sets up Firebase Cloud Messaging and Storage once dependencies
 * are available. It then offers coroutines that resolve download URLs, fetch files over WWW or
 * save them to disk. Awake keeps the first instance across scenes as s_Instance and destroys later
 * copies. InitializeFirebase subscribes the message and token handlers, which OnDestroy removes,
 * and builds m_RootRef from the storage bucket; each download resolves its path under m_RootRef.
 * Data pairs in incoming messages are written to PlayerPrefs.
 */
using UnityEngine;
using System.Collections;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.IO;
using Firebase;
using Firebase.Auth;
using Firebase.Storage;
using Firebase.Messaging;
using ObserverFramework;

public class FirebaseManager:MonoBehaviour
{
	public static FirebaseManager s_Instance;
	[Range (0, 1)]
	public float progress;
	[HideInInspector]
	public bool logged;
	private FirebaseAuth m_Auth;
	private FirebaseUser m_User;
	private FirebaseStorage m_Storage;
	private StorageReference m_RootRef;
	public string storageBucket = "gs://YOUR-FIREBASE-PROJECT-ID.appspot.com/";
	public string fileContents = string.Empty;
	public string demoFileDownload = "icon256.png";
	public string localDownloadFolder = string.Empty;
	private DependencyStatus m_DependencyStatus = DependencyStatus.UnavailableOther;
	void Awake ()
	{

		// The first instance becomes the singleton and runs Init; any later copy destroys its
		// whole GameObject.
		if (s_Instance == null) {
			s_Instance = this;
			DontDestroyOnLoad (this);
			Init ();
		} else {
			if (this != s_Instance) {
				Destroy (this.gameObject);
			}
		}

	}
	// Use this for initialization
	void Start ()
	{
	}

	public void Init ()
	{
		logged = false;
		// An empty folder falls back to persistentDataPath, which downloads use when the caller
		// passes no saveToFolder.
		if (string.IsNullOrEmpty (localDownloadFolder)) {
			localDownloadFolder = Application.persistentDataPath;
		}
		m_DependencyStatus = FirebaseApp.CheckDependencies ();
		if (m_DependencyStatus != DependencyStatus.Available) {
			FirebaseApp.FixDependenciesAsync ().ContinueWith (task => {
				m_DependencyStatus = FirebaseApp.CheckDependencies ();
				if (m_DependencyStatus != DependencyStatus.Available) {
					Debug.LogError (
						"Could not resolve all Firebase dependencies: " + m_DependencyStatus);
				} else {
					InitializeFirebase ();
				}
			});
		} else {
			InitializeFirebase ();
		}
	
	}

	public void OnDestroy ()
	{
		// Unregister Listeners.
		FirebaseMessaging.MessageReceived -= OnMessageReceived;
		FirebaseMessaging.TokenReceived -= OnTokenReceived;
	}
	public void OnTokenReceived (object sender, TokenReceivedEventArgs token)
	{
		Debug.Log ("Received Registration Token: " + token.Token);
	}
	private void InitializeFirebase ()
	{
		// Register for token events.
		FirebaseMessaging.MessageReceived += OnMessageReceived;
		FirebaseMessaging.TokenReceived += OnTokenReceived;
		Debug.Log ("Firebase Messaging Initialized");
		string bucketUrl = FirebaseApp.DefaultInstance.Options.StorageBucket;
		if (!string.IsNullOrEmpty (bucketUrl)) {
			storageBucket = string.Format ("gs://{0}/", bucketUrl);
			Debug.Log ("Base URL = " + storageBucket);
		}
		m_Storage = FirebaseStorage.DefaultInstance;
		m_Auth = FirebaseAuth.DefaultInstance;
		m_RootRef = m_Storage.GetReferenceFromUrl (storageBucket);
		// logged is true only when a storage root reference was obtained; it does not reflect an
		// auth sign-in.
		logged = m_RootRef != null;
	}

	public void SignoutAuth ()
	{
		m_Auth.SignOut ();
	}

	public void SetBucketUrl (string url)
	{
		storageBucket = url;
		// Needs m_Storage, which is only set in InitializeFirebase.
		m_RootRef = m_Storage.GetReferenceFromUrl (storageBucket);
	}

	/// <summary>
	/// Lấy link downdload của file tron firebase storage.
	/// </summary>
	/// <returns>The from firebase storage.</returns>
	public IEnumerator GetDownloadUrl (string fileDownload = "", System.Action<string> actionDone = null, System.Action<string> actionFail = null)
	{
		StorageReference reference = m_RootRef.Child (fileDownload);
		Task<System.Uri> task = reference.GetDownloadUrlAsync ();
		// Polls the task once per frame. On fault or cancel, actionFail gets the exception text;
		// otherwise actionDone gets the URL as a string.
		yield return new WaitUntil (() => task.IsCompleted);
		if (task.IsFaulted || task.IsCanceled) {
			Debug.LogError (task.Exception.ToString ());
			if (actionFail != null) {
				actionFail.Invoke (task.Exception.ToString ());
			}
		} else {
			// Downloading a file can be done by retrieving the downloadURL and it can then
			// be used with WWW or other mechanisms to retrieve the contents of the file
			// Task url will return a Uri for some SDKs.
			Debug.Log ("Got : " + task.Result.ToString ());
			if (actionDone != null) {
				actionDone.Invoke (task.Result.ToString ());
			}
		}
	}



	public IEnumerator GetDataFromFirebaseStorage (string fileDownload = "", System.Action<WWW> action = null)
	{
		StorageReference reference = m_RootRef.Child (fileDownload);
		Task<System.Uri> task = reference.GetDownloadUrlAsync ();
		yield return new WaitUntil (() => task.IsCompleted);
		if (task.IsFaulted || task.IsCanceled) {
			Debug.LogError (task.Exception.ToString ());
		} else {
			// Downloading a file can be done by retrieving the downloadURL and it can then
			// be used with WWW or other mechanisms to retrieve the contents of the file
			// Task url will return a Uri for some SDKs.
			WWW www = new WWW (task.Result.ToString ());
			while (!www.isDone) {
				yield return new WaitForEndOfFrame ();
				progress = www.progress;
			}	
			if (action != null) {
				action (www);
			}
		}
	}
	/// <summary>
	/// Downloads from firebase storage.
	/// </summary>
	/// <returns>The from firebase storage.</returns>
	public IEnumerator DownloadFromFirebaseStorage (string fileDownload = "", string fileName = "", string saveToFolder = "", long size = 0)
	{
		// The path is built first and replaced when saveToFolder is empty: with "" and "a.png" it
		// becomes persistentDataPath/a.png.
		string savePath = Path.Combine (saveToFolder, fileName);
		// Listeners get 0 at the start, then a fraction of the caller-supplied size as bytes
		// arrive.
		this.PostEvent (EventID.DownloadStatus, 0f);
		// default download
		if (string.IsNullOrEmpty (saveToFolder)) {
			savePath = Path.Combine (localDownloadFolder, fileName);
			saveToFolder = localDownloadFolder;
		}
		// create folder
		if (!Directory.Exists (saveToFolder)) {
			Directory.CreateDirectory (saveToFolder);
		}
		StorageReference reference = m_RootRef.Child (fileDownload);
		Task task = reference.GetFileAsync (savePath, new StorageProgress<DownloadState> (state => {
			// Progress is BytesTransferred divided by size: 512 of 2048 gives 0.25. With size 0
			// the float division gives infinity, or NaN before any bytes arrive.
			this.PostEvent (EventID.DownloadStatus, (float)state.BytesTransferred / (float)size);
		}), System.Threading.CancellationToken.None);
		yield return new WaitUntil (() => task.IsCompleted);
		if (task.IsFaulted || task.IsCanceled) {
			Debug.LogError (task.Exception.ToString ());
		} else {
			Debug.Log ("Downloaded : " + fileDownload);
		}

	}
	/// <summary>
	/// Downloads from firebase storage use stream time out 5p.
	/// </summary>
	/// <returns>The from firebase storage with stream.</returns>
	IEnumerator DownloadFromFirebaseStorageWithStream (string fileDownload = "", string fileName = "", string saveToFolder = "", long size = 0)
	{
		string savePath = Path.Combine (saveToFolder, fileName);
		this.PostEvent (EventID.DownloadStatus, 0f);
		// default download
		if (string.IsNullOrEmpty (saveToFolder)) {
			savePath = Path.Combine (localDownloadFolder, fileName);
			saveToFolder = localDownloadFolder;
		}
		// create folder
		if (!Directory.Exists (saveToFolder)) {
			Directory.CreateDirectory (saveToFolder);
		}
		StorageReference reference = m_RootRef.Child (fileDownload);
		MemoryStream memoryStream = new MemoryStream ();
		// The callback copies at most 64 KiB (toRead = 65536) into memoryStream in 1024-byte
		// chunks, then reads and drops the rest until Read returns 0. For a 100 KiB file, the
		// first 64 KiB are kept.
		Task task = reference.GetStreamAsync (stream => {
			byte[] buffer = new byte[1024];
			int toRead = 1024 * 64;
			int red;
			while (toRead > 0 && (red = stream.Read (buffer, 0, System.Math.Min (buffer.Length, toRead))) > 0) {
				memoryStream.Write (buffer, 0, red);
				toRead -= red;
			}
			int read;
			do {
				read = stream.Read (buffer, 0, buffer.Length);
				// The content finishes when Read returned 0.
			} while (read > 0);

		}, new StorageProgress<DownloadState> ((state) => {
			// called periodically during the download
			Debug.Log (string.Format ("Progress: {0} out of {1}",
				state.BytesTransferred, state.TotalByteCount));
						
		}), System.Threading.CancellationToken.None);
		yield return new WaitUntil (() => task.IsCompleted);
		if (task.IsFaulted) {
			Debug.Log (task.Exception.ToString ());
		} else {
			// Rewinds so a reader of memoryStream starts at byte 0.
			memoryStream.Position = 0;
			Debug.Log ("Finished downloading...");
		}

	}

	public void OnMessageReceived (object sender, MessageReceivedEventArgs e)
	{
		Debug.Log ("Received a new message");
		var notification = e.Message.Notification;
		if (notification != null) {
			Debug.Log ("title: " + notification.Title);
			Debug.Log ("body: " + notification.Body);
		}
		if (e.Message.From.Length > 0) {
			Debug.Log ("from: " + e.Message.From);
		}
		// Each data pair is stored in PlayerPrefs under its own key, replacing any earlier value
		// with that key.
		if (e.Message.Data.Count > 0) {
			Debug.Log ("data:");
			foreach (KeyValuePair<string, string> iter in e.Message.Data) {
				Debug.Log ("  " + iter.Key + ": " + iter.Value);
				PlayerPrefs.SetString (iter.Key.ToString (), iter.Value.ToString ());

			}
		}
	}
}

/*
 * Keeps a local copy of the asset bundles listed in a server config and loads them into memory for
 * lookup by name or type. Start calls InitAssetBundle, which restores the cached client list from
 * PlayerPrefs, sets pathStorage and runs StartSyncAssetBundle. That coroutine checks connectivity,
 * fetches the config through Firebase (falling back to a Resources copy), downloads each bundle
 * that is new, outdated, missing or the wrong size, and saves the server list as the client list.
 * It then loads a fixed set of bundles into assetBundleInGame, indexed by AssetBundleType. The run
 * ends by passing success or failure to actionDoneLoadAsset, while progress and message track the
 * current step.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using ObserverFramework;
using UnityEngine;
using UnityEngine.UI;

public class AssetBundleManager : SingletonTemplate<AssetBundleManager>
{
    /// <summary>
    /// Empty until InitAssetBundle sets it to the AssetBundle folder under persistentDataPath, so
    /// path helpers called before that resolve relative paths.
    /// </summary>
    public static string pathStorage = string.Empty;

    public int versionFileConfig = 1;
    /// <summary>
    /// Joined with assetRootUrl to form the storage path whose download URL gives the config JSON.
    /// </summary>
    public string nameFileConfig = "AssetbundleConfig";
    /// <summary>
    /// Prefix for both the config path and every bundle's urlAndroid when requesting from Firebase
    /// storage.
    /// </summary>
    public string assetRootUrl = "AssetBundle-1650";

    /// <summary>
    /// Written only by SetSliderValue; each load phase restarts it at 0 and ends at 1.
    /// </summary>
    [RangeAttribute(0.0f, 1.0f)]
    public float progress = 0;
    public string message = "";

    public bool forceToLoadFromLocal = false;

    /// <summary>
    /// Replaced by whatever InitAssetBundle parses from PlayerPrefs, so it can be null on a first
    /// run; CheckFileNeedToDownload treats null as download everything.
    /// </summary>
    [SerializeField]
    public AssetBundleList listClientAssetBundle = new AssetBundleList();
    [SerializeField]
    public AssetBundleList listServerAssetBundle = new AssetBundleList();

    /// <summary>
    /// Sized in Awake to AssetBundleType.Limit and indexed by the enum's integer value; slots for
    /// types never loaded stay null.
    /// </summary>
    [SerializeField]
    public AssetBundleInGame[] assetBundleInGame;

    /// <summary>
    /// Each run of StartSyncAssetBundle finishes by invoking this once, with false on any break and
    /// true only after all loading.
    /// </summary>
    public Action<bool> actionDoneLoadAsset;

    /// <summary>
    /// PlayerPrefs key holding the client bundle list as JSON.
    /// </summary>
    public const string KEY_ASSETBUNDLE_LIST = "AssetFileList";

    // Time measure
    private float timeLoadALL;
    /// <summary>
    /// Raised by config failures or by LoadRequestAssetBundle when a bundle file is missing, and
    /// checked both before and after loading.
    /// </summary>
    public bool isBreakLoadAssetBundle = false;
    public bool isConnectInternet = true;

    /// <summary>
    /// Set after every listed bundle has been attempted, even when some were missing.
    /// </summary>
    public bool loadDone = false;

    /// <summary>
    /// Used in order: wait for login, resolve the config URL, then download bundles.
    /// </summary>
    private FirebaseManager m_Firebase;

    /// <summary>
    /// Example: pathStorage ".../AssetBundle" with fileName "a" gives ".../AssetBundle/a".
    /// </summary>
    public static string GetPathAssetBundleFile(string fileName)
    {
        return System.IO.Path.Combine(pathStorage, fileName);
    }

	public bool CheckFileExists(string fileName)
	{
		return System.IO.File.Exists(GetPathAssetBundleFile(fileName));
	}

	/// <summary>
	/// FileInfo.Length throws when the file does not exist, so callers check existence first, as
	/// CheckFileNeedToDownload does.
	/// </summary>
	public bool CheckFileSize(string fileName, long size)
	{
		System.IO.FileInfo f = new System.IO.FileInfo(GetPathAssetBundleFile(fileName));
		return (f.Length == size);
	}

	/// <summary>
	/// Checks in order: no client list, older client version, missing file, then size differing
	/// from sizeAndroid; any hit means download. A file name absent from the client list is also
	/// downloaded. Example: client version 2, server version 3 gives true before the disk is
	/// touched.
	/// </summary>
	public bool CheckFileNeedToDownload(AssetBundleFile file)
	{
        if(listClientAssetBundle == null || listClientAssetBundle.ListAssetBundle == null)
        {
            return true;
        }
        foreach (var cliAssetFile in listClientAssetBundle.ListAssetBundle)
        {
			if (cliAssetFile.fileName == file.fileName)
            {
                Debug.Log("Exist assetbundle file : " + file.fileName);
                if (cliAssetFile.version < file.version)
                {
                    Debug.Log("Need to download new version.");
                    return true;
                }
                if(!CheckFileExists(file.fileName))
                {
                    Debug.Log("File not exist, need download : " + file.fileName);
                    return true;
                }
                if(!CheckFileSize(file.fileName, file.sizeAndroid))
                {
                    Debug.Log("File size not correct, need download again : " + file.fileName);
                    return true;
                }
                Debug.Log("File size correct, no need download again : " + file.fileName);
				// Analytics is logged only when the local copy is reused.
				GoogleAnalyticsControl.instance.analytics.LogEvent("AssetBundle", "Load local", file.fileName, 1);
                return false;
            }
        }
		Debug.Log("New assetbundle file : " + file.fileName);
        return true;
    }

    // Use this for initialization
    void Start()
    {
        // Must be captured before the sync coroutine, which dereferences m_Firebase.
        m_Firebase = FirebaseManager.s_Instance;
        
        // Both outcomes post a status text and analytics, then AssetBundleSynced carries the bool.
        InitAssetBundle((isLoaded) =>
        {
            if (isLoaded)
            {
                Debug.Log("Loaded assetbundle");
                this.PostEvent(EventID.AssetBundleStatus, "Done !");
                GoogleAnalyticsControl.instance.LogEvent(TypeAnalyticsEvent.AssetbundleLoad, "Success");
            }
            else
            {
				Debug.Log("Fail to load assetbundle.");
                this.PostEvent(EventID.AssetBundleStatus, "Fail to connect server !");
				GoogleAnalyticsControl.instance.LogEvent(TypeAnalyticsEvent.AssetbundleLoad, "Fail");
			}
            this.PostEvent(EventID.AssetBundleSynced, isLoaded);
        });
    }

    protected override void Awake()
    {
        base.Awake();
        // Allocated here so the array exists before Start triggers any loading.
        assetBundleInGame = new AssetBundleInGame[(int)AssetBundleType.Limit];
    }

    public void InitAssetBundle(Action<bool> action)
    {
        // An absent key yields "", which JsonUtility parses into the starting client list.
        listClientAssetBundle = JsonUtility.FromJson<AssetBundleList>(PlayerPrefs.GetString(KEY_ASSETBUNDLE_LIST, ""));

        // Set before the coroutine starts because downloads and loads build their paths from it.
        pathStorage = System.IO.Path.Combine(Application.persistentDataPath, "AssetBundle");
        actionDoneLoadAsset = action;
        StartCoroutine(StartSyncAssetBundle());
    }

    void SyncClientAssetBundleList()
    {
        Debug.Log("Sync server AssetBundle config to local");
        // The client field now refers to the same object as the server list. Because this runs
        // only after every needed download, an interrupted run keeps the old list and rechecks
        // next time.
        listClientAssetBundle = listServerAssetBundle;

        // Update client asset bundle config
        PlayerPrefs.SetString(KEY_ASSETBUNDLE_LIST, JsonUtility.ToJson(listClientAssetBundle));
    }

    /// <summary>
    /// Three outcomes: online with a config (download then load), online with no usable config
    /// (break unless a client list exists), or offline (load whatever local files exist).
    /// </summary>
    IEnumerator StartSyncAssetBundle()
    {
        yield return new WaitForEndOfFrame();

        // Reset stage break
        isBreakLoadAssetBundle = false;

        isConnectInternet = true;
        timeLoadALL = Time.time;
        // Sets isConnectInternet from a single web request.
        yield return StartCoroutine(WaitingInternetConnection());
        
        if(isConnectInternet)
        {
            var path = System.IO.Path.Combine(assetRootUrl, nameFileConfig);
            
            // Polls once per frame until Firebase reports logged in, with no timeout.
            while (!m_Firebase.logged)
            {
                yield return new WaitForEndOfFrame();
            }
            // The callback replaces the storage path with the resolved download URL.
            yield return StartCoroutine( m_Firebase.GetDownloadUrl(path, (url) => { path = url; }));
            
            Debug.Log("Get assetbundle json : " + path);

            WWW www = new WWW(path);
            yield return www;
            string content = www.text;

            // An empty response falls back to the config bundled in Resources.
            if(string.IsNullOrEmpty(content))
            {
                Debug.LogWarning("Cannot get json from server, now load from resource");
                TextAsset textAsset = (TextAsset)Resources.Load("AssetbundleConfig");
                content = textAsset.text;
            }


            if (!string.IsNullOrEmpty(content))
            {
                try
                {
                    // A parse exception leaves the server list null, handled below.
                    listServerAssetBundle = JsonUtility.FromJson<AssetBundleList>(content);
                }
                catch (Exception ex)
                {
                    Debug.LogError("Error with Assetbundle config JSON : " + ex.Message);
                    listServerAssetBundle = null;
                }
                www.Dispose();

                // With no server list but a cached client list, downloads are skipped and the
                // existing local files are loaded.
                if(null == listServerAssetBundle)
                {
                    if(null == listClientAssetBundle)
                    {
                        isBreakLoadAssetBundle = true;
                        // Break 
                        actionDoneLoadAsset(false);
                        yield break;
                    }
                }
                else
                {
                    this.PostEvent(EventID.AssetBundleStatus, "Start to sync data");
                
                    // Downloads run one at a time, each awaited before the next check.
                    foreach (var file in listServerAssetBundle.ListAssetBundle)
                    {
                        if(CheckFileNeedToDownload(file))
                        {
                            this.PostEvent(EventID.AssetBundleStatus, "Downloading : " + file.fileName);
                            yield return StartCoroutine(DownloadAssetBundle(file));
                        }
                    }
                    // Saving only after the loop means the cached list never claims files that
                    // were not fetched.
                    SyncClientAssetBundleList(); // final   
                }
                
            }
            else
            {
                www.Dispose();
                Debug.LogError("Config file not found or invalid : " + nameFileConfig);
                isBreakLoadAssetBundle = true;
                actionDoneLoadAsset(false);
                yield break;
            }
        }
        else
        {
            // Not connect to internet, check local...
            this.PostEvent(EventID.AssetBundleStatus, "Internet connection not found !");
            // Offline, nothing is downloaded; after a pause the run still tries the local files.
            yield return new WaitForSeconds(2);
        }

        if (isBreakLoadAssetBundle)
        {
            actionDoneLoadAsset(false);
            yield break;
        }
        // Can set isBreakLoadAssetBundle again, hence the second check below.
        yield return StartCoroutine(LoadAssetBundleToList());

        // Converts the start timestamp into elapsed seconds.
        timeLoadALL = Time.time - timeLoadALL;
        SetSliderValue(1, "Assetbundle Loading completed");

		if (isBreakLoadAssetBundle)
		{
			actionDoneLoadAsset(false);
			yield break;
		}

        //Time Counter 
        Debug.Log("Loaded time " + timeLoadALL);

        if (actionDoneLoadAsset != null)
            actionDoneLoadAsset(true);
        
    }

    /// <summary>
    /// Loads each listed bundle in sequence from pathStorage, named through
    /// AssetBundleAttribute.GetAssetName, then marks loadDone.
    /// </summary>
    IEnumerator LoadAssetBundleToList()
    {
        this.PostEvent(EventID.AssetBundleStatus, "Loading data...");
        // Each pair fixes which object kind is kept from that bundle; a type left out here keeps a
        // null slot, which the name lookups skip.
        var assetList = new[]
        {
            new KeyValuePair<AssetBundleType, AssetTypeLoad>(AssetBundleType.Bgm1, AssetTypeLoad.MySound),
            new KeyValuePair<AssetBundleType, AssetTypeLoad>(AssetBundleType.Bgm2, AssetTypeLoad.MySound),
            new KeyValuePair<AssetBundleType, AssetTypeLoad>(AssetBundleType.Achievement, AssetTypeLoad.MySprites),
            new KeyValuePair<AssetBundleType, AssetTypeLoad>(AssetBundleType.Boss5, AssetTypeLoad.MySprites),
            new KeyValuePair<AssetBundleType, AssetTypeLoad>(AssetBundleType.Boss4, AssetTypeLoad.MySprites),
            new KeyValuePair<AssetBundleType, AssetTypeLoad>(AssetBundleType.Boss1, AssetTypeLoad.MySprites),
            new KeyValuePair<AssetBundleType, AssetTypeLoad>(AssetBundleType.TracerMain, AssetTypeLoad.MySprites),
            new KeyValuePair<AssetBundleType, AssetTypeLoad>(AssetBundleType.TracerColor, AssetTypeLoad.MySprites),
            new KeyValuePair<AssetBundleType, AssetTypeLoad>(AssetBundleType.Vehicle6, AssetTypeLoad.MySprites),
            new KeyValuePair<AssetBundleType, AssetTypeLoad>(AssetBundleType.CardFrame, AssetTypeLoad.MySprites),
            new KeyValuePair<AssetBundleType, AssetTypeLoad>(AssetBundleType.Card, AssetTypeLoad.MySprites),
            new KeyValuePair<AssetBundleType, AssetTypeLoad>(AssetBundleType.Map, AssetTypeLoad.MyTexture),
            new KeyValuePair<AssetBundleType, AssetTypeLoad>(AssetBundleType.UiChristmas, AssetTypeLoad.MySprites),
            new KeyValuePair<AssetBundleType, AssetTypeLoad>(AssetBundleType.shadowmain, AssetTypeLoad.MySprites),
            new KeyValuePair<AssetBundleType, AssetTypeLoad>(AssetBundleType.shadowcolor, AssetTypeLoad.MySprites),
            new KeyValuePair<AssetBundleType, AssetTypeLoad>(AssetBundleType.forestmain, AssetTypeLoad.MySprites),
            new KeyValuePair<AssetBundleType, AssetTypeLoad>(AssetBundleType.forestcolor, AssetTypeLoad.MySprites),
            new KeyValuePair<AssetBundleType, AssetTypeLoad>(AssetBundleType.christmasmain, AssetTypeLoad.MySprites),
            new KeyValuePair<AssetBundleType, AssetTypeLoad>(AssetBundleType.christmascolor, AssetTypeLoad.MySprites)
        };
        foreach (var item in assetList)
            yield return StartCoroutine(LoadRequestAssetBundle(GetPathAssetBundleFile(AssetBundleAttribute.GetAssetName(item.Key)), item.Key, item.Value));
        loadDone = true;
    }

    /// <summary>
    /// Builds the assetBundleInGame entry for one type: async bundle load, async load of all
    /// assets, then keeps only objects matching typeLoad.
    /// </summary>
    IEnumerator LoadRequestAssetBundle(string path, AssetBundleType assetType, AssetTypeLoad typeLoad)
    {
        bool needUnload = false;

        // The entry is created before the existence check, so a missing file leaves an empty entry
        // with a null name in that slot.
        assetBundleInGame[assetType.GetHashCode()] = new AssetBundleInGame();
        AssetBundleInGame asset = assetBundleInGame[assetType.GetHashCode()];

        if(!System.IO.File.Exists(path))
        {
            Debug.LogError("File not exist : " + path);
            isBreakLoadAssetBundle = true;
            yield break;
        }
        // Progress is polled every frame, driving progress from 0 to 1 for this phase.
        AssetBundleCreateRequest requestCreateAsset = AssetBundle.LoadFromFileAsync(path);
        string message = "Load Asset type " + assetType.ToString();
        SetSliderValue(0, message);
        while (requestCreateAsset.isDone == false)
        {
            SetSliderValue(requestCreateAsset.progress, message);
            yield return new WaitForEndOfFrame();
        }
        SetSliderValue(1, message);

        // A second phase, again reported from 0 to 1 with the same message.
        AssetBundleRequest requestAsset = requestCreateAsset.assetBundle.LoadAllAssetsAsync();

        SetSliderValue(0, message);
        while (requestAsset.isDone == false)
        {
            SetSliderValue(requestAsset.progress, message);
            yield return new WaitForEndOfFrame();
        }

        asset.assetBundle = requestCreateAsset.assetBundle;
        asset.name = requestCreateAsset.assetBundle.name;
        asset.type = assetType;
        asset.typeload = typeLoad;

        if (needUnload)
        {
            requestCreateAsset.assetBundle.Unload(false);
        }

        SetSliderValue(1, message);

        // Sprite and Texture are separate types, so a MySprites bundle keeps only its Sprite
        // objects and a MyTexture bundle keeps its textures.
        for (int i = 0; i < requestAsset.allAssets.Length; ++i)
        {
            var clip = requestAsset.allAssets[i] as AudioClip;
            var spr = requestAsset.allAssets[i] as Sprite;
            var tex = requestAsset.allAssets[i] as Texture;

            if (clip != null && typeLoad == AssetTypeLoad.MySound)
            {
                asset.objectList.Add(requestAsset.allAssets[i]);
            }

            if (spr != null && typeLoad == AssetTypeLoad.MySprites)
            {
                asset.objectList.Add(requestAsset.allAssets[i]);
            }

            if (tex != null && typeLoad == AssetTypeLoad.MyTexture)
            {
                asset.objectList.Add(requestAsset.allAssets[i]);
            }
        }

        // Posted after each bundle, so listeners can use a type before the whole list finishes.
        this.PostEvent(EventID.AssetBundleLoaded, assetType);
    }

    /// <summary>
    /// Fetches one bundle from assetRootUrl plus urlAndroid into pathStorage under fileName,
    /// passing sizeAndroid along.
    /// </summary>
    IEnumerator DownloadAssetBundle(AssetBundleFile file)
    {
        string url = string.Empty;
        url = System.IO.Path.Combine(assetRootUrl, file.urlAndroid);
        yield return StartCoroutine(m_Firebase.DownloadFromFirebaseStorage(url, file.fileName, pathStorage, file.sizeAndroid));
	}

	IEnumerator DownloadFile(string namefile, string url, int version)
	{
		string message = "Start download " + namefile + " version " + version;
		SetSliderValue(0, message);
		if (!System.IO.Directory.Exists(pathStorage))
		{
			System.IO.Directory.CreateDirectory(pathStorage);
		}

		using (WebClient webClient = new WebClient())
		{
			webClient.DownloadFile(url, GetPathAssetBundleFile(namefile));
			webClient.Dispose();
		}
		SetSliderValue(1, message);
		yield return null;
	}

	/// <summary>
	/// The flag stays false until the request completes without an error.
	/// </summary>
	IEnumerator WaitingInternetConnection()
    {
        isConnectInternet = false;
        WWW www = new WWW("http://google.com");
        message = "Check internet connection";
        yield return www;

        if (www.error != null)
        {
            isConnectInternet = false;
            Debug.LogWarning(www.error);
        }
        else
        {
            isConnectInternet = true;
        }
    }

    /// <summary>
    /// Single place that updates both shared progress fields.
    /// </summary>
    void SetSliderValue(float value, string text)
    {
        progress = value;
        message = text;
    }

    /// <summary>
    /// Finds the first bundle whose name equals assetName, then the object named name; the result
    /// is null when it is not a Sprite.
    /// </summary>
    public Sprite GetSpriteByName(string name, string assetName)
    {
         Debug.LogError("assetbundle ingame count "+ assetBundleInGame.Length);
         for (int i = 0; i < assetBundleInGame.Length; i++)
        {
            if (assetBundleInGame[i] == null)
                continue;
            Debug.LogError(assetBundleInGame[i].name);
            if (assetBundleInGame[i].name == assetName)
            {
                return GetObjectByName(name, assetBundleInGame[i].objectList) as Sprite;
            }
            Debug.LogError("asset name null is"+assetName);
        }
        return null;
    }
    /// <summary>
    /// Searches by bundle name rather than by type slot.
    /// </summary>
    public UnityEngine.Object GetObjectByName(string name,  string assetName)
    {
        for (int i = 0; i < assetBundleInGame.Length; i++)
        {
            if(assetBundleInGame[i] != null)
                if (assetBundleInGame[i].name == assetName)
                {
                    return GetObjectByName(name, assetBundleInGame[i].objectList);
                }
        }
        return null;
    }

    /// <summary>
    /// Loads synchronously and does not record the bundle in assetBundleInGame.
    /// </summary>
    public AssetBundle LoadAssetBundleFromFile(string filename)
    {
        return AssetBundle.LoadFromFile(GetPathAssetBundleFile(filename));
    }

    /// <summary>
    /// Returns the first object with a matching name and logs an error when none matches.
    /// </summary>
    public UnityEngine.Object GetObjectByName(string name, List<UnityEngine.Object> objectList)
    {
        foreach (var item in objectList)
            if (item.name == name)
                return item;
        Debug.LogError("Object not found : " + name);

        return null;
    }

    /// <summary>
    /// Returns the slot index of the first bundle named assetName, or 0 when none matches.
    /// </summary>
    public int SearchIDAssetByName(string assetName)
    {
        for (int i = 0; i < assetBundleInGame.Length; i++)
        {
            if(assetBundleInGame[i] != null)
                if (assetBundleInGame[i].name == assetName)
                {
                    return i;
                }
        }
        return 0;
    }
    /// <summary>
    /// currentAsset must index a non-null entry; returns the position of the first object named
    /// spriteName, or 0 when none matches.
    /// </summary>
    public int SearchIDSpriteByName(int currentAsset,string spriteName)
    {
        var lst = assetBundleInGame[currentAsset].objectList;

        for (int i = 0; i < lst.Count; i++)
        {
            if (lst[i].name == spriteName)
            {
                return i;
            }
        }
        return 0;
    }

    /// <summary>
    /// Returns the stored list itself, so changes made by the caller affect the loaded entry.
    /// </summary>
    public List<UnityEngine.Object> GetListObjectByName(string name)
    {
        for (int i = 0; i < assetBundleInGame.Length; i++)
        {
            AssetBundleInGame asset = assetBundleInGame[i];
            if (asset != null && asset.name == name)
            {
                return asset.objectList;
            }
        }
        return null;
    }

    /// <summary>
    /// Reads the slot for type directly, so that bundle must have been loaded or the null entry is
    /// dereferenced.
    /// </summary>
    public UnityEngine.Object GetObjectByName(AssetBundleType type, string name)
    {
        AssetBundleInGame asset = assetBundleInGame[type.GetHashCode()];
        for (int i = 0; i < asset.objectList.Count; i++)
        {
            if (asset.objectList[i].name == name)
            {
                return asset.objectList[i];
            }
        }
        return null;
    }
}

/// <summary>
/// Chooses which object kind LoadRequestAssetBundle keeps from a bundle.
/// </summary>
public enum AssetTypeLoad
{
    MySound,
    MySprites,
    MyTexture,
}

/*
 * Builds the cross-promotion panel from a list fetched at start-up. WaitingLoad downloads the JSON
 * at LinkFile and brings each entry's image into a version-keyed cache under persistentDataPath
 * through DownloadFile. It then loads each image into a texture, sets the static isLoad flag and
 * clones one UI row per entry. Until then ShowCrossPromotion does nothing; afterwards it opens the
 * panel on every tenth call, counted in PlayerPrefs across sessions.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class CrossPromotion
{
    /// <summary>
    /// title of you game
    /// </summary>
    public string TitleGame = string.Empty;
    /// <summary>
    /// link to image, change when your image is change to naming update image
    /// </summary>
    public string LinkImage = string.Empty;

    public int Version;
    /// <summary>
    /// downloadlink on android
    /// </summary>
    public string LinkDownloadAndroid = string.Empty;
    /// <summary>
    /// downloadlink on ios
    /// </summary>
    public string LinkDownloadIos = string.Empty;
    public Texture2D texture;

    /// <summary>
    /// Copies every field into a new object. The texture reference is shared, not duplicated.
    /// </summary>
    public static CrossPromotion instance(CrossPromotion _crosspromotion)
    {
        CrossPromotion crosspromotion = new CrossPromotion();
        crosspromotion.Version = _crosspromotion.Version;
        crosspromotion.TitleGame = _crosspromotion.TitleGame;
        crosspromotion.LinkImage = _crosspromotion.LinkImage;
        crosspromotion.LinkDownloadAndroid = _crosspromotion.LinkDownloadAndroid;
        crosspromotion.LinkDownloadIos = _crosspromotion.LinkDownloadIos;
        crosspromotion.texture = _crosspromotion.texture;
        return crosspromotion;
    }
}
[System.Serializable]
public class ListCrossPromotion
{
    public List<CrossPromotion> lstCrossPromotion = new List<CrossPromotion>();
}
public class CrossPromotionController : SingletonTemplate<CrossPromotionController>
{
    /// <summary>
    /// PlayerPrefs key for the running count of ShowUI calls.
    /// </summary>
    private string KEYNUM = "CrossPromotionNum";
    /// <summary>
    /// link data file cross promotion
    /// </summary>
    public string LinkFile;
    public ListCrossPromotion lstCrossPromotion;

    public static bool isLoad = false;

    private void Start()
    {
        StartCoroutine(WaitingLoad());
    }

    public void ShowCrossPromotion()
    {
        if (isLoad)
        {
            ShowUI();
        }
    }
    /// <summary>
    /// loading data from server and image
    /// </summary>
    /// <returns></returns>
    IEnumerator WaitingLoad()
    {
        yield return  new WaitForEndOfFrame();
        WWW wwwfile = new WWW(LinkFile);
        yield return wwwfile;
        // On a failed request the coroutine ends here, so isLoad stays false and the panel never
        // shows this session.
        if (wwwfile.error != null)
        {
            Debug.Log("Error : " + wwwfile.error);
            yield break;
        }

        // The JSON needs a top-level lstCrossPromotion array whose fields match CrossPromotion.
        lstCrossPromotion = JsonUtility.FromJson<ListCrossPromotion>(wwwfile.text);
        yield return new WaitForEndOfFrame();
        foreach (var item in lstCrossPromotion.lstCrossPromotion)
        {
            WWW wwwimg = new WWW(item.LinkImage);
            yield return wwwimg;
            // Entries are handled one at a time. Each texture is read back from the cached file
            // and is null if that file is missing.
            yield return StartCoroutine(DownloadFile(item.TitleGame,item.LinkImage,item.Version));
            item.texture = LoadImageFromDisk(GetPath(item.TitleGame));
            yield return new WaitForEndOfFrame();
        }
        // Set only after every entry has been processed.
        isLoad = true;
        Debug.Log("Cross promotion data has been loaded.");
        yield return new WaitForEndOfFrame();
        LoadValueUI();
        wwwfile.Dispose();
    }

    /// <summary>
    /// show UI on every tenth call
    /// </summary>
    void ShowUI()
    {
        // The counter is bumped before the check, so counts 10, 20 and 30 open the panel and all
        // other counts do not.
        PlayerPrefs.SetInt(KEYNUM, PlayerPrefs.GetInt(KEYNUM, 0) + 1);
        if (PlayerPrefs.GetInt(KEYNUM, 0) % 10 == 0)
        {
            NotifyInfo.Instance.panelCrossPromotion.SetActive(true);
        }

    }

    /// <summary>
    /// close UI when click button "close" in UI panel
    /// </summary>
    public void ButtonClose()
    {
        NotifyInfo.Instance.panelCrossPromotion.SetActive(false);
    }

    /// <summary>
    /// load data to UI
    /// </summary>
    public void LoadValueUI()
    {

        for (int i = 0; i < lstCrossPromotion.lstCrossPromotion.Count; i++)
        {
            // Each entry gets a clone of the template row under the template's parent, and the
            // template itself is hidden afterwards. A second call would add another full set of
            // rows.
            CrossPromotionItem crItem = Instantiate(NotifyInfo.Instance.crossPromotionItem, NotifyInfo.Instance.crossPromotionItem.transform.parent);
            crItem.gameObject.SetActive(true);
            crItem.transform.localScale = Vector3.one;
            crItem.SetValue(lstCrossPromotion.lstCrossPromotion[i]);

        }
        NotifyInfo.Instance.crossPromotionItem.gameObject.SetActive(false);
    }
    #region image loadwithversion

    private IEnumerator DownloadFile(string namefile, string url,int version)
    {
        // KEYIMAGE plus the title forms the PlayerPrefs key for that title's stored image version.
        string KEYIMAGE = "KEYIMAGE";
        // Titles become file names, so a title that resolves outside persistentDataPath, such as
        // "../x", is rejected before anything is downloaded or written.
        if (!IsInsideDownloadFolder(GetPath(namefile)))
        {
            Debug.Log("Invalid file name : " + namefile);
            yield break;
        }
        // The stored value is the version last fetched for this title.
        if (version > PlayerPrefs.GetInt(KEYIMAGE + namefile, 0) || !IsExistsPathDownload(namefile))
        {
            // Downloads when the list gives a newer version than the stored one, or when the file
            // is missing. For example, version 3 against a stored 2 fetches the image, while 2
            // against 2 with the file present skips it.
            WWW wwwFile = new WWW(url);

            while (!wwwFile.isDone)
                yield return new WaitForEndOfFrame();

            // A failed download leaves both the file and the stored version unchanged, so the next
            // start tries again.
            if (wwwFile.error != null)
            {
                wwwFile.Dispose();
                yield break;
            }

            if (!System.IO.Directory.Exists(GetPath(string.Empty)))
            {
                System.IO.Directory.CreateDirectory(GetPath(string.Empty));
            }

            if (!IsExistsPathDownload(namefile))
            {
                System.IO.File.Delete(GetPath(namefile));
            }

            // WriteAllBytes overwrites any older image, and the version is recorded only after the
            // write.
            System.IO.File.WriteAllBytes(GetPath(namefile), wwwFile.bytes);
            PlayerPrefs.SetInt(KEYIMAGE + namefile, version);
            yield return new WaitForEndOfFrame();
            wwwFile.Dispose();
        }
        yield return new WaitForEndOfFrame();
    }

    /// <summary>
    /// check file name where it is in IO.file
    /// </summary>
    /// <param name="fileName"></param>
    /// <returns></returns>
    private bool IsExistsPathDownload(string fileName)
    {
        return System.IO.File.Exists(GetPath(fileName));
    }

    private bool IsInsideDownloadFolder(string path)
    {
        // A trailing separator is added so that a sibling folder whose name merely begins with the
        // same text, such as "data2" next to "data", does not pass the prefix test.
        string basePath = System.IO.Path.GetFullPath(Application.persistentDataPath)
            .TrimEnd(System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar)
            + System.IO.Path.DirectorySeparatorChar;
        return System.IO.Path.GetFullPath(path).StartsWith(basePath, System.StringComparison.Ordinal);
    }
    /// <summary>
    /// return the path of file has name
    /// </summary>
    /// <param name="fileName"></param>
    /// <returns></returns>
    private string GetPath(string fileName)
    {
        // Path.Combine returns fileName unchanged when it is an absolute path, so such a name
        // yields a path outside the folder, which IsInsideDownloadFolder then rejects.
        string path = System.IO.Path.Combine(Application.persistentDataPath, fileName);
        return path;
    }
    /// <summary>
    /// get image from localdata
    /// </summary>
    /// <param name="path"></param>
    /// <returns></returns>
    Texture2D LoadImageFromDisk(string path)
    {
        // Returns null when the file is missing, which leaves that entry without a picture.
        if (!System.IO.File.Exists(path))
        {
            Debug.LogError("File not found : " + path);
            return null;
        }

        var fileData = System.IO.File.ReadAllBytes(path);
        var tex = new Texture2D(360, 640, TextureFormat.RGB24, false);
        tex.LoadImage(fileData); //..this will auto-resize the texture dimensions.
        return tex;
    }

    #endregion
}

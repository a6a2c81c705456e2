/*
 * Holds the configured list of purchasable extra items. On the first instance's Awake it restores
 * each item's bought flag and the first-time flag from the "ExtraItem" key in ObscuredPrefs, or
 * stores the defaults when that key is absent. The result is published through static
 * `s_ExtraItemList`, and `SaveDataLocal` writes the whole JSON back.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

[Serializable]
public class ExtraItemInfo
{
    public string name = string.Empty;
    public string description = string.Empty;
    public ExtraItem type;
    public int priceGem;
    public int priceCoin;
    public bool isBought;
    public Sprite icon;
}

[Serializable]
public class ExtraItemJson
{
    public ExtraItemInfo[] extraItemList;
    public bool isFirstTime = true;
}

public class ExtraItemController : MonoBehaviour
{
    public static ExtraItemInfo[] s_ExtraItemList;
    public static bool s_Loaded;
    public static ExtraItemController s_Instance;
    public ExtraItemJson extraItemJson;

    private void Awake()
    {
        // Unlike `EventController`, this singleton is not marked `DontDestroyOnLoad` here.
        if (s_Instance == null)
        {
            s_Instance = this;
            SyncLocal();
        }
        else if (this != s_Instance)
        {
            Destroy(gameObject);
        }
    }

    public void SyncLocal()
    {
        if (!ObscuredPrefs.HasKey("ExtraItem"))
        {
            ObscuredPrefs.SetString("ExtraItem", JsonUtility.ToJson(extraItemJson));
        }
        else
        {
            ExtraItemJson savedJson = JsonUtility.FromJson<ExtraItemJson>(ObscuredPrefs.GetString("ExtraItem"));
            for (int i = 0; i < savedJson.extraItemList.Length; i++)
            {
                for (int j = 0; j < extraItemJson.extraItemList.Length; j++)
                {
                    // Items are matched by type and only `isBought` is taken from storage, so
                    // names, prices and icons always come from the configuration.
                    if (savedJson.extraItemList[i].type == extraItemJson.extraItemList[j].type)
                    {
                        extraItemJson.extraItemList[j].isBought = savedJson.extraItemList[i].isBought;
                    }
                }
            }
            extraItemJson.isFirstTime = savedJson.isFirstTime;
        }
        // This is the same array object `SaveDataLocal` serializes, so purchases recorded through
        // it are saved.
        s_ExtraItemList = extraItemJson.extraItemList;
    }

    public void SaveDataLocal()
    {
        ObscuredPrefs.SetString("ExtraItem", JsonUtility.ToJson(extraItemJson));
    }
}

/// <summary>
/// The values are fixed explicitly because JsonUtility stores enums as integers in the saved JSON.
/// </summary>
public enum ExtraItem
{
    DoubleExp = 0,
    DoubleCoin = 1,
}

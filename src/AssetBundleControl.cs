/*
 * Serializable data for downloadable asset bundles: a versioned list of files with per-platform
 * URLs and sizes, and a record of a loaded bundle holding its objects. An AssetName attribute on
 * enum members, read through the GetAssetName extension, gives each value its asset name.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using CodeStage.AntiCheat.ObscuredTypes;

#region Class AssetBundle

[Serializable]
public class AssetBundleList
{
    [SerializeField]
    public int version;
    [SerializeField]
    public List<AssetBundleFile> ListAssetBundle = new List<AssetBundleFile>();
}
[Serializable]
public class AssetBundleFile
{
    public int version;
    public string fileName = string.Empty;
    public string urlAndroid = string.Empty;
    public string urlIOS = string.Empty;
    public long sizeAndroid;
    public long sizeIOS;
}
[Serializable]
public class AssetBundleInGame
{    
    [SerializeField]
    public string name;
    [SerializeField]
    public AssetBundleType type;
    [SerializeField]
    public AssetTypeLoad typeload;
    [SerializeField]   
    public AssetBundle assetBundle;
    [HideInInspector]                  
    public string[] spriteNameList;    
    [SerializeField]   
    public List<UnityEngine.Object> objectList = new List<UnityEngine.Object>();

    /// <summary>
    /// Linear search returning the first object whose name matches, or null when none does.
    /// </summary>
    public UnityEngine.Object GetObjectByName(string name, Type type = null)
    {
        for(int i =0; i< objectList.Count; i++)
        {
            if(objectList[i].name == name)
            {
                return objectList[i];
            }
        }
        return null;
    }
}
/// <summary>
/// Attribute carrying the asset name for an enum member.
/// </summary>
public class AssetName : System.Attribute
{
    private string m_Name;
    public AssetName(string name)
    {
        m_Name = name;
    }
    public string name
    {
        get
        {
            return m_Name;
        }
        set
        {
            m_Name = value;
        }

    }
}
public static class AssetBundleAttribute
{
    /// <summary>
    /// Throws ArgumentException for a non-enum struct. It looks up the member named by the value's
    /// ToString and returns its AssetName. It falls back to ToString when the member has no
    /// attribute or when the value matches no single member, such as a combination of flags.
    /// </summary>
    public static string GetAssetName<T>(this T enumerationValue)  where T : struct
    {
        Type type = enumerationValue.GetType();
        if (!type.IsEnum)
        {
            throw new ArgumentException("EnumerationValue must be of Enum type");
        }
        System.Reflection.MemberInfo[] memberInfos = type.GetMember(enumerationValue.ToString());
        if (memberInfos != null && memberInfos.Length > 0)
        {
            object[] attribute = memberInfos[0].GetCustomAttributes(typeof(AssetName), false);
            if (attribute != null && attribute.Length > 0)
            {
                return ((AssetName)attribute[0]).name;
            }
        }
        return enumerationValue.ToString();
    }

}

#endregion

/// <summary>
/// Serializable pairing of a sound type with the name of its asset.
/// </summary>
[System.Serializable]
public class AssetBundleSound
{
	public SoundType type;
	public string assetName;
}

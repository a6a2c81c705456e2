/// <summary>
/// Serializable classes that mirror a JSON reply whose data holds an image's id, size and link.
/// </summary>
[System.Serializable]
public class ImageData
{
    public string id;
    public int width, height;
    public string link;
}

[System.Serializable]
public class ImgurResponseJson
{
    public ImageData data;
    public bool success;
    public int status;
}

using UnityEngine;

/// <summary>
/// Static helpers that format a second count as a clock string and get a standalone texture for a
/// sprite.
/// </summary>
public static class Global_Utils
{
	/// <summary>
	/// Negative input shows as 00:00:00 and fractions are truncated, so 3725.9 gives 01:02:05;
	/// hours are not capped at 24.
	/// </summary>
	public static string ConvertTime(double seconds)
	{
		if (seconds < 0)
		{
			seconds = 0;
		}
		int total = (int)seconds;
		return string.Format("{0:D2}:{1:D2}:{2:D2}", total / 3600, total % 3600 / 60, total % 60);
	}

	public static Texture2D TextureFromSprite(Sprite sprite)
	{
		if (sprite == null)
		{
			return null;
		}
		// A sprite with no texture, or one that fills its texture exactly, returns its texture as
		// is rather than a copy.
		if (sprite.texture == null || (int)sprite.rect.width == sprite.texture.width && (int)sprite.rect.height == sprite.texture.height)
		{
			return sprite.texture;
		}
		// Otherwise the sprite's region is copied into a new ARGB32 texture; GetPixels needs the
		// source texture to be readable.
		Texture2D texture = new Texture2D((int)sprite.rect.width, (int)sprite.rect.height, TextureFormat.ARGB32, false);
		Color[] pixels = sprite.texture.GetPixels((int)sprite.textureRect.x, (int)sprite.textureRect.y, (int)sprite.textureRect.width, (int)sprite.textureRect.height);
		texture.SetPixels(pixels);
		texture.Apply();
		return texture;
	}
}

// Stand-in for the TextureScale helper: bilinear resampling of a Texture2D's pixels in place.
using UnityEngine;

public static class TextureScale
{
	public static void Bilinear(Texture2D tex, int newWidth, int newHeight)
	{
		int w = tex.width, h = tex.height;
		Color[] src = tex.GetPixels();
		var dst = new Color[newWidth * newHeight];
		// Corner pixels map onto corner pixels; each target pixel blends its four nearest source pixels.
		float sx = newWidth > 1 ? (float)(w - 1) / (newWidth - 1) : 0f;
		float sy = newHeight > 1 ? (float)(h - 1) / (newHeight - 1) : 0f;
		for (int y = 0; y < newHeight; y++)
		{
			float fy = y * sy;
			int y0 = (int)fy;
			if (y0 > h - 1)
				y0 = h - 1;
			int y1 = y0 + 1 < h ? y0 + 1 : y0;
			float ty = fy - y0;
			for (int x = 0; x < newWidth; x++)
			{
				float fx = x * sx;
				int x0 = (int)fx;
				if (x0 > w - 1)
					x0 = w - 1;
				int x1 = x0 + 1 < w ? x0 + 1 : x0;
				float tx = fx - x0;
				Color top = Lerp(src[y0 * w + x0], src[y0 * w + x1], tx);
				Color bottom = Lerp(src[y1 * w + x0], src[y1 * w + x1], tx);
				dst[y * newWidth + x] = Lerp(top, bottom, ty);
			}
		}
		tex.Resize(newWidth, newHeight);
		tex.SetPixels(dst);
		tex.Apply();
	}

	static Color Lerp(Color a, Color b, float t)
	{
		return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
	}
}

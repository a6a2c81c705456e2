// Stand-in for the ScreenshotManager plugin: no renderer here, so a blank PNG of the screen size is saved to the album folder.
using System;
using System.Collections;
using System.IO;
using UnityEngine;

public static class ScreenshotManager
{
	// Saves <persistentDataPath>/<albumName>/<fileName>.png at the end of the frame, then calls `callback`.
	public static IEnumerator Save(string fileName, string albumName, Action callback = null)
	{
		yield return null;
		int w = Screen.width > 0 ? Screen.width : 1;
		int h = Screen.height > 0 ? Screen.height : 1;
		var shot = new Texture2D(w, h);
		var blank = new Color[w * h];
		for (int i = 0; i < blank.Length; i++)
			blank[i] = new Color(0f, 0f, 0f, 1f);
		shot.SetPixels(blank);
		shot.Apply();
		string folder = Path.Combine(Application.persistentDataPath, albumName ?? string.Empty);
		Directory.CreateDirectory(folder);
		File.WriteAllBytes(Path.Combine(folder, fileName + ".png"), shot.EncodeToPNG());
		callback?.Invoke();
	}
}

// Stand-in for the Image and Video Picker plugin: no gallery here; PickImage/CancelPick play the user's answer.
using System;
using System.IO;
using UnityEngine;

public static class PickerEventListener
{
	public static event Action<string, ImageAndVideoPicker.ImageOrientation> onImageSelect;
	public static event Action<string, Texture2D, ImageAndVideoPicker.ImageOrientation> onImageLoad;
	public static event Action<string> onError;
	public static event Action onCancel;

	internal static void RaiseImage(string path, Texture2D tex)
	{
		onImageSelect?.Invoke(path, ImageAndVideoPicker.ImageOrientation.NORMAL);
		onImageLoad?.Invoke(path, tex, ImageAndVideoPicker.ImageOrientation.NORMAL);
	}

	internal static void RaiseError(string message) => onError?.Invoke(message);

	internal static void RaiseCancel() => onCancel?.Invoke();
}

namespace ImageAndVideoPicker
{
	public enum ImageOrientation
	{
		NORMAL
	}

	public static class AndroidPicker
	{
		// True while the gallery opened by BrowseImage waits for the user.
		public static bool IsBrowsing { get; private set; }
		public static bool Cropping { get; private set; }
		public static int AspectX { get; private set; }
		public static int AspectY { get; private set; }

		public static void BrowseImage(bool cropping, int aspectX, int aspectY)
		{
			Engine.Resetting -= Clear;
			Engine.Resetting += Clear;
			IsBrowsing = true;
			Cropping = cropping;
			AspectX = aspectX;
			AspectY = aspectY;
		}

		static void Clear()
		{
			IsBrowsing = false;
		}

		// The user picks the image file at `path`: on the next frame onImageSelect and onImageLoad are raised,
		// or onError when the file cannot be read. False when no BrowseImage is waiting.
		public static bool PickImage(string path)
		{
			if (!IsBrowsing)
				return false;
			IsBrowsing = false;
			byte[] bytes = null;
			try
			{
				if (!string.IsNullOrEmpty(path) && File.Exists(path))
					bytes = File.ReadAllBytes(path);
			}
			catch (IOException)
			{
			}
			catch (UnauthorizedAccessException)
			{
			}
			if (bytes == null || bytes.Length == 0)
			{
				Engine.Post(() => PickerEventListener.RaiseError("Failed to load image: " + path));
				return true;
			}
			Engine.Post(() =>
			{
				var tex = new Texture2D(2, 2);
				tex.LoadImage(bytes);
				PickerEventListener.RaiseImage(path, tex);
			});
			return true;
		}

		// The user closes the gallery without picking: onCancel on the next frame. False when nothing is waiting.
		public static bool CancelPick()
		{
			if (!IsBrowsing)
				return false;
			IsBrowsing = false;
			Engine.Post(PickerEventListener.RaiseCancel);
			return true;
		}
	}
}

using UnityEngine;

/// <summary>
/// Serializable pairing of a sound type with its audio clip.
/// </summary>
[System.Serializable]
public class Sound
{
	public SoundType type;
	public AudioClip clip;
}

using UnityEngine;

/// <summary>
/// Base of the UI elements that make sounds. NoSound mutes them, e.g. while a selection is set from
/// code.
/// </summary>
public class UISound : MonoBehaviour
{
	public static bool NoSound;


	public void Play(SoundEffect sound)
	{
		if (NoSound || sound == null || sound.Clip == null)
			return;
		GlobalBehaviour<MusicManager>.Instance.PlaySound(sound.Clip, Params.Put("volume", sound.Volume, "pitch", sound.Pitch));
	}
}

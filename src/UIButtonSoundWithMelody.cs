using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A button's selection sound, pitched along a melody shared by all UI sounds: each sound takes the
/// next note.
/// </summary>
public class UIButtonSoundWithMelody : UISound, ISelectHandler
{
	public SoundEffect Sound;

	// Semitones above the clip's own pitch: a rising and falling pentatonic line.
	static readonly int[] Melody = { 0, 2, 4, 7, 9, 12, 9, 7, 4, 2 };
	static int note;


	/// <summary>
	/// The pitch of the next UI sound; reading it moves the melody on by one note.
	/// </summary>
	public static float CurrentPitch
	{
		get
		{
			float pitch = Mathf.Pow(2f, Melody[note] / 12f);
			note = (note + 1) % Melody.Length;
			return pitch;
		}
	}

	public void OnSelect(BaseEventData eventData)
	{
		if (NoSound || Sound == null)
			return;
		Sound.Pitch = CurrentPitch;
		Play(Sound);
	}
}

using System.Collections;
using UnityEngine;
using UnityEngine.Audio;

/// <summary>
/// Plays the scene's music (Music, looped) and the game's sounds, which load by name from
/// Resources/Sounds.
/// </summary>
public class MusicManager : GlobalBehaviour<MusicManager>
{
	public const string SoundsPath = "Sounds/";
	// The music's volume while a sound with the "fade" option plays, unless "volumeDown" says otherwise.
	public const float DefaultVolumeDown = 0.3f;
	const float DuckTime = 0.25f;

	public AudioClip Music;
	public float MusicVolume = 1f;

	AudioSource musicSource;
	Coroutine volumeRoutine;

	AudioSource MusicSource
	{
		get
		{
			if (musicSource == null)
			{
				musicSource = gameObject.AddComponent<AudioSource>();
				musicSource.loop = true;
				musicSource.volume = MusicVolume;
			}
			return musicSource;
		}
	}

	void Start()
	{
		if (Music != null && MusicSource.clip != Music)
			Restart();
	}

	/// <summary>
	/// Plays Sounds/name once and returns its length in seconds. Options: volume, pitch, fade (the
	/// music drops to volumeDown while it plays).
	/// </summary>
	public float PlaySound(string name, Params options = null)
	{
		var clip = Resources.Load<AudioClip>(SoundsPath + name);
		if (clip == null)
		{
			Debug.LogWarning("Sound not found: " + name);
			return 0f;
		}
		return PlaySound(clip, options);
	}

	public float PlaySound(AudioClip clip, Params options = null)
	{
		if (clip == null)
			return 0f;
		options = Params.Default(options, new object[] { "volume", 1f, "pitch", 1f, "fade", false, "volumeDown", DefaultVolumeDown });

		var source = FreeSource();
		source.loop = false;
		source.clip = clip;
		source.volume = options.Get<float>("volume");
		source.pitch = options.Get<float>("pitch");
		source.Play();

		float pitch = Mathf.Abs(source.pitch) > 0.01f ? Mathf.Abs(source.pitch) : 1f;
		float duration = clip.length / pitch;
		if (options.Get<bool>("fade"))
			StartVolumeRoutine(Duck(MusicVolume * options.Get<float>("volumeDown"), duration));
		return clip.length;
	}

	/// <summary>
	/// Fades the music to the given volume over that many seconds; at 0 it stops.
	/// </summary>
	public void FadeOut(float seconds, float volume = 0f)
	{
		StartVolumeRoutine(FadeMusic(volume, seconds, volume <= 0f));
	}

	/// <summary>
	/// The scene's music again, from the start at full volume.
	/// </summary>
	public void Restart()
	{
		if (volumeRoutine != null)
			StopCoroutine(volumeRoutine);
		volumeRoutine = null;
		var source = MusicSource;
		source.Stop();
		source.volume = MusicVolume;
		source.clip = Music;
		if (Music != null)
			source.Play();
	}

	/// <summary>
	/// Applies the volume saved under the mixer parameter's name (in dB, 0 when unset) and returns it.
	/// </summary>
	public float SetupVolume(AudioMixerGroup group, string parameter)
	{
		float volume = PlayerPrefs.GetFloat(parameter, 0f);
		if (group != null && group.audioMixer != null)
			group.audioMixer.SetFloat(parameter, volume);
		return volume;
	}

	// A sound source that is not playing, so sounds can overlap.
	AudioSource FreeSource()
	{
		var music = MusicSource;
		foreach (var source in GetComponents<AudioSource>())
			if (source != music && !source.isPlaying)
				return source;
		return gameObject.AddComponent<AudioSource>();
	}

	void StartVolumeRoutine(IEnumerator routine)
	{
		if (volumeRoutine != null)
			StopCoroutine(volumeRoutine);
		volumeRoutine = StartCoroutine(routine);
	}

	IEnumerator Duck(float volume, float duration)
	{
		yield return FadeMusic(volume, DuckTime, false);
		yield return new WaitForSeconds(Mathf.Max(0f, duration - DuckTime));
		yield return FadeMusic(MusicVolume, DuckTime, false);
		volumeRoutine = null;
	}

	IEnumerator FadeMusic(float volume, float seconds, bool stopAtEnd)
	{
		var source = MusicSource;
		float start = source.volume;
		for (float t = 0f; t < seconds; t += Time.deltaTime)
		{
			source.volume = Mathf.Lerp(start, volume, t / seconds);
			yield return null;
		}
		source.volume = volume;
		if (stopAtEnd)
			source.Stop();
	}
}

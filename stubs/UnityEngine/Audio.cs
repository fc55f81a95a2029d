// Stand-in for Unity's AudioSource and AudioClip: state only; a clip that starts playing prints "[sound] name".
using UnityEngine.Audio;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		// A placeholder clip (Resources.Load of sound no file holds) lasts a second.
		public AudioClip(string name, float length = 1f)
		{
			this.name = name;
			this.length = length;
		}

		public float length { get; }
	}

	// Sound runs in unscaled time, as in Unity.
	public class AudioSource : Behaviour
	{
		float startedAt = -1f, oneShotUntil = -1f;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }

		static float Now => Time.unscaledTime;
		float Rate => Mathf.Abs(pitch) < 1e-4f ? 1e-4f : Mathf.Abs(pitch);

		public void Play()
		{
			if (clip == null) return;
			if (!isActiveAndEnabled) { Debug.LogWarning("Can not play a disabled audio source"); return; }
			startedAt = Now;
			Engine.Print("[sound] " + clip.name);
		}

		public void Stop() { startedAt = -1f; oneShotUntil = -1f; }

		bool ClipPlaying => startedAt >= 0f && clip != null && (loop || (Now - startedAt) * Rate < clip.length);
		public bool isPlaying => isActiveAndEnabled && (ClipPlaying || Now < oneShotUntil);
	}
}

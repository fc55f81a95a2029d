// Stand-in for Unity's UnityEngine.Audio mixer assets: AudioMixer keeps its exposed parameters, AudioMixerGroup names a group of one.
using System.Collections.Generic;

namespace UnityEngine.Audio
{
	public class AudioMixer : Object
	{
		readonly Dictionary<string, float> parameters = new Dictionary<string, float>();

		public AudioMixer(string name) { this.name = name; }

		// Every name counts as exposed; an unset one is at its default, 0 dB.
		public bool SetFloat(string name, float value) { parameters[name] = value; return true; }
		public bool GetFloat(string name, out float value)
		{
			if (!parameters.TryGetValue(name, out value)) value = 0f;
			return true;
		}
	}

	public class AudioMixerGroup : Object
	{
		public AudioMixerGroup(AudioMixer audioMixer, string name)
		{
			this.audioMixer = audioMixer;
			this.name = name;
		}

		public AudioMixer audioMixer { get; }
	}
}

/*
 * Links a UI Slider to an audio mixer parameter. At Start, MusicManager supplies the parameter's
 * starting level, and the slider is set to exp(level / 10). SetVolume applies the inverse, 10 ·
 * ln(volume), clamped at -80, to the mixer and stores it in PlayerPrefs under the same name.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;

public class VolumeSetter : MonoBehaviour {
	public AudioMixerGroup mixer;
	public string ParameterName;
	void Start()
	{
		float mixerStartVolume = GlobalBehaviour<MusicManager>.Instance.SetupVolume(this.mixer, ParameterName);
		float sliderFactor = Mathf.Exp(mixerStartVolume / 10);

		GetComponent<Slider>().value = sliderFactor;
	}

	public void SetVolume(float volume)
	{
		var decibels = 10 * Mathf.Log(volume);

		// A volume of 0 gives negative infinity here, so the clamp stops it at -80; 0.5 gives
		// about -6.9.
		if (decibels < -80)
		{
			decibels = -80;
		}
		mixer.audioMixer.SetFloat(ParameterName, decibels);
		PlayerPrefs.SetFloat(ParameterName, decibels);
	}
}

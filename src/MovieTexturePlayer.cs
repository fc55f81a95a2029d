/*
 * Holds sorting settings and an audio source for a player component; at start it finds the audio
 * source if none was assigned, stops it, and calls Play when playOnStart is set. Play returns 0.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(AudioSource))]
public class MovieTexturePlayer : MonoBehaviour
{
	[SortingLayerName]
	public string SortingLayer;
	public int SortingOrder;
	public AudioSource audioSource;
	private MeshRenderer renderer;
	public bool playOnStart = true;

	private System.Collections.IEnumerator Start()
	{
		if(audioSource == null){ audioSource = GetComponent<AudioSource>(); }
		audioSource.Stop();

		if (playOnStart) Play();
		yield return 0;
	}

	public float Play ()
	{
		return 0;
	}
}

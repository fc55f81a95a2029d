/*
 * A clip with the volume and pitch UISound.Play plays it at.
 */
using System;
using UnityEngine;

[Serializable]
public class SoundEffect
{
	public AudioClip Clip;
	public float Volume = 1f;
	public float Pitch = 1f;
}

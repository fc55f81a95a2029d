/*
 * Anything that exposes a read-only Unity AudioClip through its Sample property.
 */
using UnityEngine;

public interface ISampledSound {
	AudioClip Sample { get; }
}

using System.Collections;
using UnityEngine;

/// <summary>
/// The scene's full-screen cover, faded in before a change and out after it. The short forms fade in
/// black.
/// </summary>
public abstract class Cover : SingletonBehaviour<Cover>
{
	public abstract IEnumerator FadeIn(float seconds, Color color, bool reset = true);

	public abstract IEnumerator FadeOut(float seconds, Color color, bool reset = true);

	public abstract IEnumerator FadeTo(float time, Color color);

	public abstract void SetColor(Color color);

	public abstract void SetOverUI(bool over);

	public IEnumerator FadeIn()
	{
		return FadeIn(1f, Color.black);
	}

	public IEnumerator FadeIn(float seconds, bool reset = true)
	{
		return FadeIn(seconds, Color.black, reset);
	}

	public IEnumerator FadeOut(float seconds, bool reset = true)
	{
		return FadeOut(seconds, Color.black, reset);
	}
}

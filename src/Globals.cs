using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Shared helpers: the player, timeouts, UI and sprite tweens, teleports.
/// </summary>
public class Globals : Global<Globals>
{
	private static PlayerController player;

	/// <summary>
	/// The PlayerController's object in the current map, or null.
	/// </summary>
	public static GameObject Player
	{
		get
		{
			if (player == null)
				player = FindObjectOfType<PlayerController>();
			return player != null ? player.gameObject : null;
		}
	}

	/// <summary>
	/// The player's sprite object (PlayerController.SpriteObject), or null.
	/// </summary>
	public static GameObject PlayerSprite
	{
		get
		{
			return Player != null ? player.SpriteObject : null;
		}
	}

	/// <summary>
	/// Runs the action after the given seconds; the returned handle stops it (CancelTimeOut).
	/// </summary>
	public static IEnumerator SetTimeOut(Action action, float seconds)
	{
		IEnumerator routine = TimeOut(action, seconds);
		Instance.StartCoroutine(routine);
		return routine;
	}

	public static void CancelTimeOut(IEnumerator timeout)
	{
		if (timeout != null && Instance != null)
			Instance.StopCoroutine(timeout);
	}

	static IEnumerator TimeOut(Action action, float seconds)
	{
		yield return new WaitForSeconds(seconds);
		action();
	}

	public IEnumerator UIScaleTo(RectTransform rectTransform, Vector3 scale, float duration, EaseDelegate easing = null)
	{
		if (easing == null) easing = Linear;
		Vector3 start = rectTransform.localScale;
		Vector3 change = scale - start;
		float time = 0;
		while (time < duration)
		{
			if (rectTransform == null) yield break;
			rectTransform.localScale = new Vector3(
				(float)easing(time, start.x, change.x, duration),
				(float)easing(time, start.y, change.y, duration),
				(float)easing(time, start.z, change.z, duration));
			yield return null;
			time += Time.deltaTime;
		}
		if (rectTransform != null)
			rectTransform.localScale = scale;
	}

	static double Linear(double t, double b, double c, double d)
	{
		return b + c * t / d;
	}

	/// <summary>
	/// Fades the renderer's material color (and its children's with children) to the color.
	/// </summary>
	public IEnumerator FadeSpriteTo(GameObject sprite, Color color, float duration, bool children = false)
	{
		Renderer[] renderers = children
			? sprite.GetComponentsInChildren<Renderer>()
			: new[] { sprite.GetComponent<Renderer>() };
		Color[] starts = new Color[renderers.Length];
		for (int i = 0; i < renderers.Length; i++)
			if (renderers[i] != null) starts[i] = renderers[i].material.color;

		float time = 0;
		while (time < duration)
		{
			for (int i = 0; i < renderers.Length; i++)
				if (renderers[i] != null)
					renderers[i].material.color = Color.Lerp(starts[i], color, time / duration);
			yield return null;
			time += Time.deltaTime;
		}
		foreach (var renderer in renderers)
			if (renderer != null) renderer.material.color = color;
	}

	/// <summary>
	/// Covers the screen, then changes map.
	/// </summary>
	public IEnumerator Teleport(string map)
	{
		Global<Interpreter>.Instance.State = Interpreter.STATE.TELEPORTING;
		if (Cover.Instance != null)
			yield return StartCoroutine(Cover.Instance.FadeIn(1f));
		yield return TeleportManager.Teleport(map);
	}

	/// <summary>
	/// Changes map at once; the caller has covered the screen.
	/// </summary>
	public IEnumerator InstantTeleport(string map)
	{
		return TeleportManager.Teleport(map);
	}
}

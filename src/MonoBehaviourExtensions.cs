using System;
using System.Collections;
using UnityEngine;

public static class MonoBehaviourExtensions
{
	/// <summary>
	/// Runs the action after that many seconds of game time, as a coroutine of the behaviour (so it
	/// does not run if the behaviour is destroyed or deactivated first).
	/// </summary>
	public static Coroutine Invoke(this MonoBehaviour behaviour, Action action, float seconds)
	{
		return behaviour.StartCoroutine(InvokeLater(action, seconds));
	}

	static IEnumerator InvokeLater(Action action, float seconds)
	{
		if (seconds > 0f)
			yield return new WaitForSeconds(seconds);
		action();
	}
}

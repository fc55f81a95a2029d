using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's input, over UnityEngine.Input: mouse reads give nothing while MouseEnabled is off, and
/// axes and buttons give nothing while KeyboardEnabled is off.
/// </summary>
public static class IControl
{
	public static bool MouseEnabled = true;
	public static bool KeyboardEnabled = true;

	// Each asked axis's raw value at the end of the last frame.
	static readonly Dictionary<string, float> lastRaw = new Dictionary<string, float>();

	[System.Runtime.CompilerServices.ModuleInitializer]
	internal static void Init()
	{
		Engine.AfterFrame += RememberAxes;
		Engine.Resetting += Reset;
	}

	static void RememberAxes()
	{
		foreach (var axis in new List<string>(lastRaw.Keys))
			lastRaw[axis] = GetAxisRaw(axis);
	}

	static void Reset()
	{
		MouseEnabled = true;
		KeyboardEnabled = true;
		lastRaw.Clear();
	}

	public static Vector3 mousePosition
	{
		get { return Input.mousePosition; }
	}

	public static float GetAxis(string axis)
	{
		return KeyboardEnabled ? Input.GetAxis(axis) : 0f;
	}

	public static float GetAxisRaw(string axis)
	{
		return KeyboardEnabled ? Input.GetAxisRaw(axis) : 0f;
	}

	/// <summary>
	/// The raw value only in the frame it leaves 0, else 0: one step per key press.
	/// </summary>
	public static float GetAxisRawDown(string axis)
	{
		float last;
		if (!lastRaw.TryGetValue(axis, out last))
			lastRaw[axis] = last = 0f;
		float value = GetAxisRaw(axis);
		return last == 0f ? value : 0f;
	}

	public static bool GetButtonDown(string button)
	{
		return KeyboardEnabled && Input.GetButtonDown(button);
	}

	public static bool GetButtonUp(string button)
	{
		return KeyboardEnabled && Input.GetButtonUp(button);
	}

	public static bool GetMouseButton(int button)
	{
		return MouseEnabled && Input.GetMouseButton(button);
	}

	public static bool GetMouseButtonDown(int button)
	{
		return MouseEnabled && Input.GetMouseButtonDown(button);
	}

	public static bool GetMouseButtonUp(int button)
	{
		return MouseEnabled && Input.GetMouseButtonUp(button);
	}
}

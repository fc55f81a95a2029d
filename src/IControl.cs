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

	// Each asked axis's raw value in the frame it was last read, and its value in the frame before.
	static readonly Dictionary<string, KeyValuePair<int, float>> lastRaw = new Dictionary<string, KeyValuePair<int, float>>();
	static readonly Dictionary<string, float> previousRaw = new Dictionary<string, float>();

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
		KeyValuePair<int, float> last;
		float value = GetAxisRaw(axis);
		if (!lastRaw.TryGetValue(axis, out last) || last.Key != Time.frameCount)
		{
			previousRaw[axis] = lastRaw.ContainsKey(axis) && last.Key == Time.frameCount - 1 ? last.Value : 0f;
			lastRaw[axis] = new KeyValuePair<int, float>(Time.frameCount, value);
		}
		return previousRaw[axis] == 0f ? value : 0f;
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

using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Gives a menu its first selection, which only keyboard control needs.
/// </summary>
public static class EventSystemDefaultSelection
{
	public static void Evaluate(GameObject selected)
	{
		Evaluate(EventSystem.current, selected);
	}

	public static void Evaluate(EventSystem eventSystem, GameObject selected)
	{
		if (!IControl.KeyboardEnabled || eventSystem == null || selected == null)
			return;
		eventSystem.SetSelectedGameObject(selected);
	}
}

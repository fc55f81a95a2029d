/*
 * Reports whether the mouse is over any UI element in the current EventSystem, running at most one
 * raycast for each value of Time.time and reusing the cached answer for other calls with the same
 * time.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public static class EventSystemUtilities {

	public static bool IsOverUI
	{
		get
		{
			if (!EventSystem.current) return false;
			// Time.time stays the same within a frame, so every later caller in the same frame
			// gets the first caller's result without another RaycastAll.
			if (LastCheck == Time.time) 
				return LastCheckResult;
			PointerEventData eventData = new PointerEventData (EventSystem.current);
			eventData.position = new Vector2 (Input.mousePosition.x, Input.mousePosition.y);
			List<RaycastResult> results = new List<RaycastResult>();
			EventSystem.current.RaycastAll(eventData, results);
			LastCheckResult = results.Count > 0;
			LastCheck = Time.time;
			return LastCheckResult;
		}
	}

	static float LastCheck = 0f;
	static bool LastCheckResult = false;
}

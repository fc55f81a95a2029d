/*
 * Opens the items menu once the mouse has been held down on this object's collider for one second;
 * releasing sooner cancels the wait.
 */
using UnityEngine;
using System.Collections;

public class MenuClickOpener : MonoBehaviour {

	private ItemsMenu itemsMenu;

	void OnMouseDown() {
		if (!IControl.MouseEnabled)
			return;
		StartCoroutine ("WaitAndOpenMenu");
	}

	void OnMouseUp() {
		if (!IControl.MouseEnabled)
			return;
		StopCoroutine ("WaitAndOpenMenu");
	}

	IEnumerator WaitAndOpenMenu() {
		yield return new WaitForSeconds (1f);
		StartCoroutine (ItemsMenu.OpenMenu());
	}

	public ItemsMenu ItemsMenu
	{
		get
		{
			// The first call with a menu present caches it; while none exists the search repeats.
			return itemsMenu ?? (itemsMenu = FindObjectOfType<ItemsMenu>());
		}
	}

}

using UnityEngine;
using System.Collections;

public class MenuClickOpener : MonoBehaviour {

	private ItemsMenu _main_menu;

	/// <summary>
	/// Holding the mouse for one second opens the menu. StopCoroutine by name only stops coroutines
	/// started by name, so both calls must use the string.
	/// </summary>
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
		StartCoroutine (MainMenu.OpenMenu());
	}

	public ItemsMenu MainMenu
	{
		get
		{
			return _main_menu ?? (_main_menu = FindObjectOfType<ItemsMenu>());
		}
	}

}

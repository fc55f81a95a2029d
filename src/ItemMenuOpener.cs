/*
 * Starts the scene's ItemsMenu opening coroutine on this object, and finds and caches the menu on
 * first use.
 */
using UnityEngine;

public class ItemMenuOpener : MonoBehaviour
{
	private ItemsMenu menuBehaviour;
	
	public void Open()
	{
		StartCoroutine(MenuBehaviour.OpenMenu());
	}

	private ItemsMenu MenuBehaviour
	{
		get { return menuBehaviour ?? (menuBehaviour = FindObjectOfType<ItemsMenu>()); }
	} 
}

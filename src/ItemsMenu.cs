using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The inventory. Its Item children stand for the items by order (the first is item 0); while the
/// menu is open (State MENU) those the player owns show in a grid. Pointing selects one and clicking
/// holds it (Item), or the keys: the axes move, Submit holds, Cancel closes.
/// </summary>
public class ItemsMenu : MonoBehaviour
{
	public int Columns = 4;
	public Vector2 Spacing = new Vector2(3f, 1.5f);
	public Vector2 Origin;
	public Color UnselectedColor = new Color(0.6f, 0.6f, 0.6f, 1f);

	Item[] items;
	readonly List<Item> shown = new List<Item>();
	GameObject selected;
	bool open;
	int openedFrame;

	Item[] Items
	{
		get
		{
			if (items == null)
			{
				items = GetComponentsInChildren<Item>(true);
				for (int i = 0; i < items.Length; i++)
					items[i].ID = i;
			}
			return items;
		}
	}

	// The IDs are given once the children are there, before the items read them.
	void Start()
	{
		items = null;
		if (Items.Length == 0)
			Debug.LogWarning("ItemsMenu without items");
	}

	/// <summary>
	/// Opens the menu (unless something else runs) and ends when it closes.
	/// </summary>
	public IEnumerator OpenMenu()
	{
		var interpreter = Global<Interpreter>.Instance;
		if (open || interpreter.Idling) yield break;
		interpreter.State = Interpreter.STATE.MENU;
		open = true;
		openedFrame = Time.frameCount;

		shown.Clear();
		// The grid is laid out around where the camera looks.
		Vector3 center = Camera.main != null ? Camera.main.transform.position : transform.position;
		var owned = Global<PlayerState>.Instance;
		foreach (var item in Items)
		{
			bool has = owned.GetItem(item.ID) > 0;
			item.gameObject.SetActive(has);
			if (!has) continue;
			int n = shown.Count;
			item.transform.position = new Vector3(center.x + Origin.x + (n % Columns) * Spacing.x, center.y + Origin.y - (n / Columns) * Spacing.y, item.transform.position.z);
			shown.Add(item);
		}

		Item held = shown.Find(i => i.ID == interpreter.GetItem());
		Select(held != null ? held.gameObject : (shown.Count > 0 ? shown[0].gameObject : null));

		while (open)
			yield return null;
	}

	public bool IsSelected(GameObject item)
	{
		return open && item != null && selected == item;
	}

	public void Select(GameObject item)
	{
		if (!open) return;
		selected = item;
		foreach (var i in shown)
		{
			var r = i.GetComponent<SpriteRenderer>();
			if (r != null) r.color = i.gameObject == selected ? Color.white : UnselectedColor;
		}
	}

	/// <summary>
	/// The selected item becomes the held one, and the menu closes.
	/// </summary>
	public void Confirm()
	{
		if (!open) return;
		var item = selected != null ? selected.GetComponent<Item>() : null;
		if (item != null)
			Global<Interpreter>.Instance.SetItem(item.ID);
		Close();
	}

	void Close()
	{
		open = false;
		selected = null;
		foreach (var item in Items)
			item.gameObject.SetActive(false);
		shown.Clear();
		Global<Interpreter>.Instance.State = Interpreter.STATE.NONE;
	}

	void Update()
	{
		// The press that opened it does not count.
		if (!open || Time.frameCount == openedFrame) return;
		if (IControl.GetButtonDown("Cancel"))
		{
			GlobalBehaviour<MusicManager>.Instance.PlaySound("cancel");
			Close();
			return;
		}
		if (IControl.GetButtonDown("Submit") && selected != null)
		{
			GlobalBehaviour<MusicManager>.Instance.PlaySound("confirm");
			Confirm();
			return;
		}
		int step = (int)IControl.GetAxisRawDown("Horizontal") - (int)IControl.GetAxisRawDown("Vertical") * Columns;
		if (step != 0 && shown.Count > 0)
		{
			int index = Mathf.Max(0, shown.FindIndex(i => i.gameObject == selected));
			index = Utilities.MathMod(index + step, shown.Count);
			GlobalBehaviour<MusicManager>.Instance.PlaySound("cursor");
			Select(shown[index].gameObject);
		}
	}
}

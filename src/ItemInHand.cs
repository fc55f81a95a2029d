/*
 * Keeps a held-item sprite attached to the player's sprite. The selected item index comes from the
 * interpreter and picks the sprite, and the pose is read from the player's current sprite name.
 * Each frame, after the interpreter check, the item copies the player's sorting layer and is
 * placed and rotated to match the player's animation frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemInHand : MonoBehaviour {

	/// <summary>
	/// Both this table and angles are indexed by the last two characters of the player's sprite
	/// name, and they share the same sixteen keys; a name ending in any other pair throws
	/// KeyNotFoundException at lookup.
	/// </summary>
	readonly Dictionary<string, Vector3> positions = new Dictionary<string, Vector3>() 
	{
		{"nd", new Vector3(.505f, -.905f, 0)},
		{"02", new Vector3(.725f, -.525f, 0)},
		{"03", new Vector3(.635f, -.665f, 0)},
		{"04", new Vector3(.545f, -.825f, 0)},
		{"05", new Vector3(.325f, -.855f, 0)},
		{"06", new Vector3(.125f, -.845f, 0)},
		{"07", new Vector3(.065f, -.845f, 0)},
		{"08", new Vector3(-.105f, -.805f, 0)},
		{"09", new Vector3(-.175f, -.775f, 0)},
		{"10", new Vector3(-.125f, -.795f, 0)},
		{"11", new Vector3(.025f, -.845f, 0)},
		{"12", new Vector3(.195f, -.865f, 0)},
		{"13", new Vector3(.355f, -.865f, 0)},
		{"14", new Vector3(.555f, -.765f, 0)},
		{"15", new Vector3(.635f, -.665f, 0)},
		{"16", new Vector3(.685f, -.585f, 0)}
	};

	readonly Dictionary<string, Vector3> angles = new Dictionary<string, Vector3>()
	{
		{"nd", new Vector3(0, 0, -64)},
		{"02", new Vector3(0, 0, -8)},
		{"03", new Vector3(0, 0, -30)},
		{"04", new Vector3(0, 0, -44)},
		{"05", new Vector3(0, 0, -70)},
		{"06", new Vector3(0, 0, -85)},
		{"07", new Vector3(0, 0, -90)},
		{"08", new Vector3(0, 0, -90)},
		{"09", new Vector3(0, 0, -90)},
		{"10", new Vector3(0,0, -114)},
		{"11", new Vector3(0,0, -114)},
		{"12", new Vector3(0,0, -90)},
		{"13", new Vector3(0, 0, -52)},
		{"14", new Vector3(0, 0, -35)},
		{"15", new Vector3(0, 0, -15)},
		{"16", new Vector3(0, 0, 0)}
	};

	private SpriteRenderer playerRenderer;
	private SpriteRenderer thisRenderer;
	private Sprite oldSprite;
	public Sprite[] ItemSprites;
	private int itemSelected;

	// Use this for initialization
	void Start () {
		// Expects to be a child of the object holding the player's SpriteRenderer;
		// transform.parent is read once here.
		playerRenderer = transform.parent.GetComponent<SpriteRenderer> ();
		thisRenderer = GetComponent<SpriteRenderer> ();
		itemSelected = Global<Interpreter>.Instance.GetItem ();
	}
		
	void LateUpdate() {
		// If npc talk, it's hidden by now
		if (Global<Interpreter>.Instance.GetVariable (668) > 0)
			return;
		if (itemSelected != Global<Interpreter>.Instance.GetItem ()) {
			itemSelected = Global<Interpreter>.Instance.GetItem ();
			// An index of -1 clears the sprite; any other value indexes ItemSprites directly, so
			// it must be less than the array length.
			thisRenderer.sprite = itemSelected == -1 ? null : ItemSprites [itemSelected];
		}
		thisRenderer.sortingLayerID = playerRenderer.sortingLayerID;
		// One below the player's order on the same layer, so the item draws behind the player
		// sprite.
		thisRenderer.sortingOrder = playerRenderer.sortingOrder - 1;
		// Pose lookup runs only when the player's frame changes, and is skipped while the player
		// has no sprite; e.g. a sprite named walk_04 gives key "04".
		if (oldSprite != playerRenderer.sprite && playerRenderer.sprite != null) {
			oldSprite = playerRenderer.sprite;
			var animNumber = oldSprite.name.Substring(oldSprite.name.Length - 2, 2);
			transform.localPosition = positions [animNumber];
			transform.localEulerAngles = angles [animNumber];
		}
	}
}

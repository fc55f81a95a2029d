/*
 * Base click trigger storing a cursor offset and icon id, with hard mode read at Start.
 */
using UnityEngine;

public class MouseTrigger : MonoBehaviour {
	public Vector2 cursorPosition;
	public int IconID;
	protected bool isGameHardMode;

	private void Start() {
		InitCursorPosition();
		// Hard mode needs the Difficulty key present with value Hard.
		isGameHardMode = PlayerPrefs.HasKey("Difficulty") && PlayerPrefs.GetInt("Difficulty") == (int)GameDifficulty.Hard;
	}

	protected virtual void InitCursorPosition() {
		// A zero offset becomes half the renderer's width upward: width 2 gives (0, 1).
		if (cursorPosition.x == 0.0f && cursorPosition.y == 0.0f && GetComponent<Renderer>() != null) {
			cursorPosition = Vector3.up * GetComponent<Renderer>().bounds.size.x / 2.0f;
		}
	}
}

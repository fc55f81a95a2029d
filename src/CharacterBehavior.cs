using UnityEngine;

/// <summary>
/// A map character whose coroutines its event script runs by name (XMLInterpreter's run command).
/// </summary>
public class CharacterBehavior : MonoBehaviour
{
	/// <summary>
	/// Draws the character's paths as gizmos in the editor.
	/// </summary>
	public bool DrawPaths;
}

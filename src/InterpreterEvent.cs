using UnityEngine;

/// <summary>
/// An event on the map, known to the interpreter by its id.
/// </summary>
public class InterpreterEvent : MonoBehaviour
{
	public enum SELF_SWITCH_ID { A, B, C, D }

	public int id;
}

/*
 * Abstract base for the states of a MonoBehaviour of type T. It keeps the owner in parent so
 * subclasses can use it in Update, Handle and TimedOut.
 */
using UnityEngine;

public abstract class GameState<T> where T : MonoBehaviour {
	protected T parent;

	public abstract void Update();

	public abstract void Handle();

	public abstract void TimedOut();

	public GameState(T parent) {
		this.parent = parent;
	}
}

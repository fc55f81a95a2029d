/*
 * Requires a generic GetComponent<T>() method, the same shape as Unity's component lookup.
 */
using UnityEngine;

public interface ITranslatable {

	T GetComponent<T>();
}

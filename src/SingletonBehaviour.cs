using UnityEngine;

/// <summary>
/// The one instance of T in the scene, known once it wakes (or found when asked before).
/// </summary>
public class SingletonBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T instance;

	public static T Instance
	{
		get
		{
			if (instance == null)
				instance = FindObjectOfType<T>();
			return instance;
		}
	}

	public virtual void Awake()
	{
		instance = this as T;
	}
}

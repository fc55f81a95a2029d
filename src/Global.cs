using System;
using UnityEngine;

/// <summary>
/// A single instance that lives across scenes: the one there is, or a new one made on demand.
/// A type marked [Prefab] is made from the prefab of its name in Resources.
/// </summary>
public class Global<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T instance;

	public static T Instance
	{
		get
		{
			if (instance == null)
				instance = FindObjectOfType<T>();
			if (instance == null)
				instance = Create();
			return instance;
		}
	}

	static T Create()
	{
		GameObject go;
		if (Attribute.IsDefined(typeof(T), typeof(PrefabAttribute)))
		{
			var prefab = Resources.Load<GameObject>(typeof(T).Name);
			if (prefab == null)
				throw new InvalidOperationException("No prefab named " + typeof(T).Name + " in Resources");
			go = Instantiate(prefab);
		}
		else
		{
			go = new GameObject(typeof(T).Name);
		}

		var component = go.GetComponent<T>();
		if (component == null)
			component = go.AddComponent<T>();
		DontDestroyOnLoad(go);
		return component;
	}

	public virtual void Awake()
	{
		// A second copy (a scene that holds one again) leaves the first in charge.
		if (instance != null && instance != this)
		{
			Destroy(this);
			return;
		}
		instance = this as T;
		DontDestroyOnLoad(gameObject);
	}
}

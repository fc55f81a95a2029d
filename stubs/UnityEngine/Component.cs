// Stand-in for Unity's Component, Behaviour and MonoBehaviour: lifecycle messages by name, coroutines, Invoke.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Component : Object
	{
		GameObject owner;
		internal virtual void Attach(GameObject go) => owner = go;

		public GameObject gameObject => owner;
		public Transform transform => owner.transform;
		public override string name { get => owner.name; set => owner.name = value; }
		public bool CompareTag(string t) => owner.tag == t;

		public T GetComponent<T>() => owner.GetComponent<T>();
		public T[] GetComponents<T>() => owner.GetComponents<T>();
		public T GetComponentInChildren<T>(bool includeInactive = false) => owner.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => owner.GetComponentsInChildren<T>(includeInactive);
		public T GetComponentInParent<T>() => owner.GetComponentInParent<T>();
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;
		public bool enabled
		{
			get => isEnabled;
			set { if (isEnabled == value) return; isEnabled = value; if (this is MonoBehaviour mb) Engine.Refresh(mb); }
		}
		public bool isActiveAndEnabled => isEnabled && gameObject != null && gameObject.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken, started, on;

		public Coroutine StartCoroutine(IEnumerator routine) => Coroutines.Start(this, routine, null);
		public Coroutine StartCoroutine(string methodName, object value = null)
		{
			var routine = (IEnumerator)Messages.Call(this, methodName, value);
			// A missing method gives null silently; Unity logs an error that the coroutine
			// couldn't be started.
			return routine == null ? null : Coroutines.Start(this, routine, methodName);
		}
		public void StopCoroutine(IEnumerator routine) => Coroutines.Stop(c => c.owner == this && c.root == routine);
		public void StopCoroutine(string methodName) => Coroutines.Stop(c => c.owner == this && c.methodName == methodName);
		public void StopCoroutine(Coroutine routine) => Coroutines.Stop(c => c == routine);
		public void StopAllCoroutines() => Coroutines.Stop(c => c.owner == this);

		public void Invoke(string methodName, float time) => Coroutines.invokes.Add(new Coroutines.Invocation { owner = this, method = methodName, at = Time.time + time, repeat = -1 });
		public void InvokeRepeating(string methodName, float time, float repeatRate) =>
			Coroutines.invokes.Add(new Coroutines.Invocation { owner = this, method = methodName, at = Time.time + time, repeat = repeatRate });
		public void CancelInvoke(string methodName) => Coroutines.invokes.RemoveAll(i => i.owner == this && i.method == methodName);
	}
}

// Stand-in for Unity's GameObject: components, activity, hierarchy lookups and SendMessage.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool asset, keep;
		bool active = true;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(typeof(Transform), name) { }
		public GameObject(string name, params Type[] components) : this(components != null && components.Any(t => typeof(Transform).IsAssignableFrom(t)) ? components.First(t => typeof(Transform).IsAssignableFrom(t)) : typeof(Transform), name)
		{
			foreach (var t in components ?? Type.EmptyTypes)
				if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
		}

		internal GameObject(Type transformType, string name)
		{
			this.name = name;
			asset = Engine.BuildingAsset;
			var tr = (Transform)Activator.CreateInstance(transformType, true);
			tr.Attach(this);
			components.Add(tr);
			transform = tr;
			if (!asset) Engine.Register(this);
		}

		public Transform transform { get; internal set; }
		/// <summary>
		/// Any int is stored here, while Unity accepts only layers 0 to 31 and reports an error for
		/// any other value.
		/// </summary>
		public int layer { get; set; }
		/// <summary>
		/// Any string is accepted as a tag in this stub, unlike Unity, which throws for a tag that
		/// is not defined in the project's tag list.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		public bool activeSelf => active;
		public bool activeInHierarchy => active && !destroyed && !asset && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			if (active == value) return;
			active = value;
			Engine.Refresh(this);
		}
		internal void SetActiveQuiet(bool value) => active = value;

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			var c = AddComponentQuiet(type);
			Engine.Refresh(this);
			return c;
		}

		internal Component AddComponentQuiet(Type type)
		{
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (var t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
					if (t != null && GetComponent(t) == null) AddComponentQuiet(t);
			if (typeof(Transform).IsAssignableFrom(type))
			{
				if (type.IsInstanceOfType(transform)) return transform;
				var tr = (Transform)Activator.CreateInstance(type, true);
				tr.Attach(this);
				tr.TakeOver(transform);
				components[components.IndexOf(transform)] = tr;
				transform.destroyed = true;
				transform = tr;
				return tr;
			}
			var c = (Component)Activator.CreateInstance(type, true);
			c.Attach(this);
			components.Add(c);
			if (c is MonoBehaviour mb && !asset) Engine.Track(mb);
			return c;
		}

		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public Component GetComponent(Type type) => components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
		public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();

		public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var found = new List<T>();
			Collect(this, includeInactive, found);
			return found.ToArray();
		}
		static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
		{
			if (!includeInactive && !go.activeInHierarchy && !go.asset) return;
			if (!includeInactive && go.asset && !go.activeSelf) return;
			found.AddRange(go.components.Where(c => !c.destroyed).OfType<T>());
			foreach (var child in go.transform.children.ToList()) Collect(child.gameObject, includeInactive, found);
		}

		public T GetComponentInParent<T>()
		{
			for (var t = transform; t != null; t = t.parent)
			{
				if (!t.gameObject.activeInHierarchy && !asset) continue;
				var c = t.gameObject.components.Where(x => !x.destroyed).OfType<T>().FirstOrDefault();
				if (c != null) return c;
			}
			return default;
		}

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool received = false;
			foreach (var c in components.OfType<MonoBehaviour>().ToList())
				if (!c.destroyed) received |= Messages.Send(c, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);

		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				var parts = name.TrimStart('/').Split(new[] { '/' }, 2);
				foreach (var root in Engine.Objects.Where(g => g.transform.parent == null && g.name == parts[0] && g.activeInHierarchy))
				{
					var t = root.transform.Find(parts[1]);
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
				return null;
			}
			return Engine.Objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}
	}
}

// Stand-in for Unity's UnityEngine.Object: Unity's null rules, Instantiate with references remapped, Destroy, Find.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		readonly int id = ++nextId;
		internal bool destroyed;
		string objectName = "";

		public virtual string name { get => objectName; set => objectName = value ?? ""; }
		public int GetInstanceID() => id;
		/// <summary>
		/// The short type name is used here; Unity prints the full type name, giving for example
		/// Cube (UnityEngine.GameObject).
		/// </summary>
		public override string ToString() => name + " (" + GetType().Name + ")";

		static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !IsNull(o);
		public override bool Equals(object o) => o is Object u ? this == u : o == null && IsNull(this);
		public override int GetHashCode() => id;

		public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
			(T)Clone(original, (position, rotation));

		static Object Clone(Object original, (Vector3, Quaternion)? place)
		{
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null)
			{
				// Objects that are neither GameObjects nor components get a shallow
				// MemberwiseClone, so their array, list and class fields are shared with the
				// original; Unity's Instantiate copies their serialized data.
				var copy = (Object)original.MemberwiseClone();
				copy.destroyed = false;
				typeof(Object).GetField("id", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(copy, ++nextId);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<Object, Object>();
			var clone = Cloner.CopyTree(source, map);
			clone.name = source.name + "(Clone)";
			if (place.HasValue) { clone.transform.position = place.Value.Item1; clone.transform.rotation = place.Value.Item2; }
			Cloner.Remap(map);
			Engine.Activate(clone);
			return original is Component c ? map[c] : clone;
		}

		public static void Destroy(Object obj, float t = 0f)
		{
			if (IsNull(obj)) return;
			Engine.ScheduleDestroy(obj, t);
		}

		public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) Engine.DestroyNow(obj); }

		public static void DontDestroyOnLoad(Object target)
		{
			var go = target as GameObject ?? (target as Component)?.gameObject;
			// The root of any object's hierarchy is marked to be kept here; Unity acts only on
			// root GameObjects or components on them and warns for the rest.
			if (go != null) go.transform.root.gameObject.keep = true;
		}

		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
		public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();
		public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
		public static Object[] FindObjectsOfType(Type type)
		{
			var found = new List<Object>();
			foreach (var go in Engine.Objects)
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsAssignableFrom(typeof(GameObject))) found.Add(go);
				foreach (var c in go.components)
					if (type.IsInstanceOfType(c) && (!(c is Behaviour b) || b.enabled)) found.Add(c);
			}
			return found.ToArray();
		}
	}

	// Deep copy of a GameObject tree as Instantiate makes it: serialized fields copied, Object references
	// that point inside the copied tree pointed at the copy.
	static class Cloner
	{
		const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Assembly engine = typeof(Object).Assembly;

		internal static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(source.transform.GetType(), source.name);
			copy.SetActiveQuiet(source.activeSelf);
			copy.layer = source.layer;
			copy.tag = source.tag;
			map[source] = copy;
			map[source.transform] = copy.transform;
			foreach (var c in source.components)
			{
				if (c is Transform) continue;
				var cc = copy.AddComponentQuiet(c.GetType());
				map[c] = cc;
			}
			foreach (var c in source.components)
				CopyFields(c, map[c], c is Transform);
			foreach (var child in source.transform.children.ToList())
			{
				var cc = CopyTree(child.gameObject, map);
				cc.transform.SetParentQuiet(copy.transform);
				cc.transform.CopyLocal(child);
			}
			return copy;
		}

		static void CopyFields(object from, object to, bool isTransform)
		{
			for (var t = from.GetType(); t != null && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
				foreach (var f in t.GetFields(All))
				{
					if (f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) continue;
					if (isTransform && t.Assembly == engine && (f.FieldType == typeof(Transform) || f.FieldType == typeof(List<Transform>))) continue;
					bool serialized = t.Assembly == engine || f.IsPublic || f.IsDefined(typeof(SerializeField), true);
					if (!serialized) continue;
					if (f.Name == "<gameObject>k__BackingField") continue;
					f.SetValue(to, DeepCopy(f.GetValue(from), t.Assembly == engine));
				}
		}

		// Arrays, lists and [Serializable] classes are copied; Object references stay (Remap points them at the copy).
		static object DeepCopy(object v, bool engineOwned)
		{
			if (v == null || v is Object || v is string || v.GetType().IsValueType || v is Delegate) return v;
			var type = v.GetType();
			if (v is Array a)
			{
				var na = Array.CreateInstance(type.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) na.SetValue(DeepCopy(a.GetValue(i), engineOwned), i);
				return na;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				var nl = (IList)Activator.CreateInstance(type);
				foreach (var e in (IList)v) nl.Add(DeepCopy(e, engineOwned));
				return nl;
			}
			if (type.IsSerializable && !(v is IDictionary) && !(v is IEnumerator))
			{
				var n = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
				for (var t = type; t != null && t != typeof(object); t = t.BaseType)
					foreach (var f in t.GetFields(All))
						if (!f.IsLiteral) f.SetValue(n, DeepCopy(f.GetValue(v), engineOwned));
				return n;
			}
			return v;
		}

		internal static void Remap(Dictionary<Object, Object> map)
		{
			var seen = new HashSet<object>(ReferenceEqualityComparer.Instance);
			foreach (var c in map.Values.OfType<Component>().ToList())
				if (!(c is Transform)) RemapObject(c, map, seen);
		}

		static void RemapObject(object o, Dictionary<Object, Object> map, HashSet<object> seen)
		{
			if (!seen.Add(o)) return;
			for (var t = o.GetType(); t != null && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (var f in t.GetFields(All))
				{
					if (f.IsLiteral || f.IsInitOnly) continue;
					var v = f.GetValue(o);
					if (v == null || v is string || v is Delegate) continue;
					if (v is Object ov) { if (map.TryGetValue(ov, out var nv)) f.SetValue(o, nv); }
					else if (v is IList list && !(v is Array && v.GetType().GetElementType().IsValueType))
					{
						for (int i = 0; i < list.Count; i++)
						{
							var e = list[i];
							if (e is Object eo) { if (map.TryGetValue(eo, out var ne)) list[i] = ne; }
							else if (e != null && !e.GetType().IsValueType && !(e is string) && e.GetType().IsSerializable) RemapObject(e, map, seen);
						}
					}
					else if (!v.GetType().IsValueType && v.GetType().IsSerializable && !(v is IDictionary) && !(v is Object)) RemapObject(v, map, seen);
				}
		}
	}
}

// Stand-in for the Unity engine: Object, the base of every engine object. A destroyed object
// compares equal to null and tests false; Instantiate copies a GameObject with its children and
// components, and Destroy takes effect at the end of the frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Imitates Unity's Object; a destroyed object, or a component whose GameObject is destroyed,
	/// equals null and tests false.
	/// </summary>
	public class Object
	{
		public virtual string name { get; set; }
		internal bool destroyed;

		bool missing => destroyed || this is Component c && c.gameObject.destroyed;

		public static implicit operator bool(Object o) => (object)o != null && !o.missing;

		public static bool operator ==(Object a, Object b)
		{
			bool an = (object)a == null || a.missing, bn = (object)b == null || b.missing;
			if (an || bn) return an == bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => o is Object obj ? this == obj : o == null && missing;
		public override int GetHashCode() => base.GetHashCode();
		public override string ToString() => name;

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			// Only a GameObject can be copied here; a component throws on this cast, where Unity
			// copies the component's GameObject.
			var source = (GameObject)original;
			var map = new Dictionary<object, object>();
			var pairs = new List<(Component from, Component to)>();
			Engine.DeferAwake(() =>
			{
				GameObject copy = Copy(source, null, map, pairs);
				copy.name = source.name + "(Clone)";
				foreach (var (from, to) in pairs) CopyFields(from, to, map);
				copy.transform.position = position;
				copy.transform.rotation = rotation;
			});
			return (Object)map[original];
		}

		static GameObject Copy(GameObject source, Transform parent, Dictionary<object, object> map, List<(Component, Component)> pairs)
		{
			var copy = new GameObject(source.name, true) { tag = source.tag, layer = source.layer };
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.parent = parent;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components)
			{
				if (c is Transform) continue;
				var made = (Component)Activator.CreateInstance(c.GetType(), true);
				map[c] = made;
				pairs.Add((c, made));
				copy.Attach(made);
			}
			foreach (Transform child in source.transform.children) Copy(child.gameObject, copy.transform, map, pairs);
			return copy;
		}

		static void CopyFields(Component from, Component to, Dictionary<object, object> map)
		{
			// Copies every instance field, private and unserialized ones included, where Unity
			// copies only serialized fields.
			for (Type t = from.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					f.SetValue(to, CopyValue(f.GetValue(from), map));
		}

		static object CopyValue(object v, Dictionary<object, object> map)
		{
			if (v == null) return null;
			if (map.TryGetValue(v, out object mapped)) return mapped;
			if (v is Material m) return new Material(m);
			if (v is Array a)
			{
				var arr = (Array)a.Clone();
				for (int i = 0; i < arr.Length; i++) arr.SetValue(CopyValue(arr.GetValue(i), map), i);
				return arr;
			}
			if (v is IList list && v.GetType().IsGenericType)
			{
				var l = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in list) l.Add(CopyValue(e, map));
				return l;
			}
			if (v is IDictionary dict && v.GetType().IsGenericType)
			{
				var d = (IDictionary)Activator.CreateInstance(v.GetType());
				foreach (DictionaryEntry e in dict) d.Add(e.Key, CopyValue(e.Value, map));
				return d;
			}
			if (v is AnimationState state) return state.Copy();
			return v;
		}

		public static void Destroy(Object obj) { if (obj) Engine.destroyQueue.Add(obj); }

		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject g = obj as GameObject ?? ((Component)obj).gameObject;
			g.transform.root.gameObject.keep = true;
		}

		/// <summary>
		/// Finds components only: asking for GameObject finds nothing here, unlike Unity.
		/// </summary>
		public static Object[] FindObjectsOfType(Type type)
		{
			var found = new List<Object>();
			foreach (GameObject g in Engine.scene)
				foreach (Component c in g.components)
					if (type.IsInstanceOfType(c)) found.Add(c);
			return found.ToArray();
		}
	}
}

// Stand-in for Unity's engine (UnityEngine): Instantiate's deep copy (a GameObject hierarchy with its components, references remapped to the copies).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal static class Cloner
	{
		static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null)
			{
				// an asset (Material, ...): a copy of its fields
				var copy = (Object)memberwiseClone.Invoke(original, null);
				map[original] = copy;
				CopyFields(original, copy, map);
				copy.name = original.name + "(Clone)";
				return copy;
			}

			List<GameObject> originals = source.transform.SelfAndDescendants().Select(t => t.gameObject).ToList();
			var copies = new List<GameObject>();
			foreach (GameObject g in originals)
			{
				var n = new GameObject(g.name, false) { tag = g.tag, layer = g.layer, activeSelfValue = g.activeSelfValue };
				map[g] = n;
				map[g.transform] = n.transform;
				foreach (Component c in g.components.Where(c => !(c is Transform) && !c.destroyed))
				{
					Component nc = Create(c.GetType());
					nc.go = n;
					n.components.Add(nc);
					map[c] = nc;
				}
				copies.Add(n);
			}
			foreach (GameObject g in originals)
			{
				Transform t = g.transform, nt = ((GameObject)map[g]).transform;
				if (g != source) nt.parent = (Transform)map[t.parent];   // parents come first in the list
				nt.localPosition = t.localPosition;
				nt.localRotation = t.localRotation;
				nt.localScale = t.localScale;
				foreach (Component c in g.components.Where(c => !(c is Transform) && map.ContainsKey(c)))
					CopyFields(c, map[c], map);
			}
			GameObject root = copies[0];
			root.name = source.name + "(Clone)";
			root.transform.localPosition = position ?? source.transform.position;
			root.transform.localRotation = rotation ?? source.transform.rotation;
			root.transform.localScale = source.transform.localScale;
			Runtime.Live.AddRange(copies);
			foreach (GameObject n in copies)
				foreach (Component c in n.components.ToList())
					if (Runtime.CanAwake(n)) Runtime.Awaken(c);
			return (Object)map[original];
		}

		static Component Create(Type type)
		{
			try { return (Component)Activator.CreateInstance(type, true); }
			catch (MissingMethodException) { return (Component)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type); }
		}

		// Engine types: every field but [NonSerialized] ones. Scripts: the fields Unity serializes (public or
		// [SerializeField], not [NonSerialized] or readonly); the others keep their initial values, as in Unity.
		static FieldInfo[] Fields(Type type)
		{
			if (fieldCache.TryGetValue(type, out FieldInfo[] fields)) return fields;
			var list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
			{
				bool engine = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsDefined(typeof(NonSerializedAttribute), false) && (engine || (!f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)))))
						list.Add(f);
			}
			return fieldCache[type] = list.ToArray();
		}

		static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			foreach (FieldInfo f in Fields(from.GetType())) f.SetValue(to, CopyValue(f.GetValue(from), map));
		}

		// Objects of the copied hierarchy become their copies, other Objects stay shared; arrays, lists,
		// dictionaries and serializable classes are copied.
		static object CopyValue(object v, Dictionary<object, object> map)
		{
			if (v == null) return null;
			if (map.TryGetValue(v, out object mapped)) return mapped;
			Type type = v.GetType();
			// A delegate field keeps pointing at the original's target; Unity does not serialize
			// delegates.
			if (type.IsValueType || v is string || v is Type || v is Delegate) return v;
			if (v is Object) return v;
			if (v is Array a)
			{
				Array na = Array.CreateInstance(type.GetElementType(), a.Length);
				map[v] = na;
				for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map), i);
				return na;
			}
			if (v is IList list && type.IsGenericType)
			{
				var nl = (IList)Activator.CreateInstance(type);
				map[v] = nl;
				foreach (object item in list) nl.Add(CopyValue(item, map));
				return nl;
			}
			// Dictionaries are copied here, unlike Unity, which does not serialize them, so in a
			// Unity clone such a field keeps its initial value.
			if (v is IDictionary dict)
			{
				var nd = (IDictionary)Activator.CreateInstance(type);
				map[v] = nd;
				foreach (DictionaryEntry e in dict) nd[CopyValue(e.Key, map)] = CopyValue(e.Value, map);
				return nd;
			}
			if (type.IsDefined(typeof(SerializableAttribute), false) || type.Assembly == typeof(Object).Assembly)
			{
				object copy = memberwiseClone.Invoke(v, null);
				map[v] = copy;
				CopyFields(v, copy, map);
				return copy;
			}
			// Any other class that is not serializable stays shared between original and copy in
			// this stub; Unity does not serialize it, so its clone keeps the field's initial
			// value.
			return v;
		}
	}
}

// Stand-in for the Unity engine's serialization as Instantiate uses it: clones an object hierarchy and copies the serialized fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	/// <summary>
	/// Instantiate copies either a lone asset, by MemberwiseClone and then its serialized fields,
	/// or a whole GameObject tree. For a tree, CloneTree first builds every object and component
	/// and records each original-to-clone pair in one reference map. Only then are fields copied,
	/// so references into the tree land on the clones while outside ones stay shared. Lists and
	/// arrays are rebuilt, and [Serializable] classes are copied to a depth of seven.
	/// </summary>
	static class Serialized {
		static readonly Dictionary<Type, List<FieldInfo>> cache = new Dictionary<Type, List<FieldInfo>>();

		// The fields Unity serializes: public or [SerializeField], not static, readonly, const or [NonSerialized], inherited private ones included.
		internal static List<FieldInfo> Fields(Type type) {
			List<FieldInfo> fields;
			if (cache.TryGetValue(type, out fields)) return fields;
			fields = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(Object) && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.Name.Contains("<") && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
						fields.Add(f);
			cache[type] = fields;
			return fields;
		}

		// A class or struct of the game's own marked [Serializable], whose fields Unity stores inline.
		internal static bool IsInline(Type t) {
			return !t.IsPrimitive && !t.IsEnum && !t.IsInterface && !t.IsAbstract && t != typeof(string) && !typeof(Object).IsAssignableFrom(t)
				&& t.IsDefined(typeof(SerializableAttribute), false) && !t.FullName.StartsWith("System.");
		}

		internal static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }
		internal static Type ElementType(Type t) { return t.IsArray ? t.GetElementType() : IsList(t) ? t.GetGenericArguments()[0] : null; }

		internal static object New(Type t) {
			return t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
		}
	}

	static class Cloner {
		internal static Object Clone(Object original, Action<Transform> place) {
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject source = original as GameObject ?? (original is Component ? ((Component)original).go : null);
			if (source == null) {
				Object copy = (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
				CopyFields(original, copy, map, 0);
				copy.name = original.name + "(Clone)";
				if (copy is ScriptableObject) Scene.assets.Add(copy);
				return copy;
			}
			List<Component> sources = new List<Component>();
			GameObject root = CloneTree(source, map, sources);
			foreach (Component c in sources) CopyFields(c, (Component)map[c], map, 0);
			root.name = source.name + "(Clone)";
			root.transform.localPos = source.transform.position;
			root.transform.localRot = source.transform.rotation;
			if (place != null) place(root.transform);
			if (!Scene.buildingAsset) Scene.Add(root);
			return (Object)map[original];
		}

		static GameObject CloneTree(GameObject source, Dictionary<object, object> map, List<Component> sources) {
			GameObject clone = new GameObject(source.name, false);
			clone.tag = source.tag;
			clone.layer = source.layer;
			clone.activeFlag = source.activeFlag;
			Transform st = source.transform, ct = clone.transform;
			ct.localPos = st.localPos;
			ct.localRot = st.localRot;
			ct.localScl = st.localScl;
			map[source] = clone;
			map[st] = ct;
			foreach (Component c in source.components) {
				if (c is Transform) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.go = clone;
				clone.components.Add(n);
				map[c] = n;
				sources.Add(c);
			}
			foreach (Transform child in st.children) {
				Transform cc = CloneTree(child.go, map, sources).transform;
				cc.parentT = ct;
				ct.children.Add(cc);
			}
			return clone;
		}

		internal static void CopyFields(object source, object target, Dictionary<object, object> map, int depth) {
			foreach (FieldInfo f in Serialized.Fields(source.GetType())) {
				object value;
				if (TryCopy(f.GetValue(source), f.FieldType, map, depth, out value)) f.SetValue(target, value);
			}
		}

		// Copies a serialized value: references into the cloned hierarchy are remapped, lists and inline classes copied deeply.
		static bool TryCopy(object value, Type type, Dictionary<object, object> map, int depth, out object result) {
			result = value;
			// A null field stays null in the copy, whereas Unity's serialization turns a null
			// [Serializable] class field into a new empty instance.
			if (value == null || type.IsPrimitive || type.IsEnum || type == typeof(string)) return true;
			if (value is Object) {
				object mapped;
				if (map.TryGetValue(value, out mapped)) result = mapped;
				return true;
			}
			Type element = Serialized.ElementType(type);
			if (element != null) {
				IList source = (IList)value;
				IList copy = type.IsArray ? Array.CreateInstance(element, source.Count) : (IList)Activator.CreateInstance(type);
				for (int i = 0; i < source.Count; i++) {
					object item;
					TryCopy(source[i], element, map, depth, out item);
					if (type.IsArray) copy[i] = item; else copy.Add(item);
				}
				result = copy;
				return true;
			}
			if (type.IsValueType && type.Namespace == "UnityEngine") return true;
			if (depth >= 7 || !Serialized.IsInline(type) || value.GetType() != type) return false;
			result = Serialized.New(type);
			CopyFields(value, result, map, depth + 1);
			return true;
		}
	}
}

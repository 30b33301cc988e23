// Stand-in for the Unity engine's Resources: loads the game's assets from plain files under Resources.RootPath.
//
// An asset is one file; its Resources path is its path below RootPath without the extension.
// What a file becomes depends on the type asked for:
//  - TextAsset (or an untyped load of a file that is not a prefab and names no "$type"): the file's text, any extension.
//      Resources.Load<TextAsset>("system_templates/a") -> system_templates/a.json as text.
//  - GameObject (or an untyped load of JSON with "components" or "children"): a prefab, an asset outside the scene
//    (no lifecycle calls, not found by tag) that Instantiate copies into the scene:
//      {"name": "Ship", "tag": "Ship", "layer": 0, "active": true,
//       "position": {"x": 0, "y": 0, "z": 0}, "rotation": {"x": 0, "y": 90, "z": 0}, "scale": {"x": 1, "y": 1, "z": 1},
//       "components": [{"type": "ShipPhysics", "fields": {"dependencies": "#:ShipDependencies"}},
//                      {"type": "SphereCollider", "fields": {"radius": 2, "isTrigger": true}}],
//       "children": [{"name": "Gfx", "components": [ ... ], "children": [ ... ]}]}
//    position/rotation(euler degrees)/scale are local. Every key is optional.
//  - Anything else (a ScriptableObject, a Texture2D, ...): an object of field values, type from "$type" or the type asked for:
//      {"$type": "GameSettings", "shipSpeed": 12.5, "mode": "Explore", "bodies": ["@Bodies/Planet"], "tint": {"r": 1, "g": 0.5, "b": 0}}
// Field values: numbers, strings, bools, enums by name (or number), arrays/List<T>, nested [Serializable] classes/structs as
// objects (may name a "$type"), Vector2/3/4 as {"x":..}, Quaternion as {"x","y","z","w"}, Color as {"r":..,"g":..,"b":..,"a":1 by default}.
// Public and [SerializeField] fields are set (inherited private ones too);
// a key with no such field sets a public property of that name (e.g. "enabled": false on a component).
// References: "@path/to/asset" loads another asset of the field's type (a component type takes that component of the
// prefab's root). Inside a prefab, "#" is its root, "#Child/Grandchild" a GameObject by path of names, and a ":TypeName"
// suffix picks a component ("#Gfx:Renderer"); without it a component field takes the component of its own type.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine {
	public class TextAsset : Object {
		internal string content = "";
		internal byte[] data = new byte[0];
		public string text { get { return content; } }
		public byte[] bytes { get { return data; } }
	}

	public static class Resources {
		public static string RootPath = Path.Combine(AppContext.BaseDirectory, "Resources");
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

		public static Object Load(string path) { return Load(path, null); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path, Type type) {
			string file = FindFile(path);
			return file != null ? LoadFile(path, file, type) : null;
		}

		public static Object[] LoadAll(string path) { return LoadAll(path, null); }
		public static Object[] LoadAll(string path, Type type) {
			string dir = Path.Combine(RootPath, path);
			List<Object> found = new List<Object>();
			if (!Directory.Exists(dir)) return found.ToArray();
			string[] files = Directory.GetFiles(dir, "*", SearchOption.AllDirectories);
			Array.Sort(files, StringComparer.Ordinal);
			foreach (string file in files) {
				string relative = Path.GetRelativePath(RootPath, file).Replace('\\', '/');
				Object o = LoadFile(relative.Substring(0, relative.Length - Path.GetExtension(relative).Length), file, type);
				if (o != null) found.Add(o);
			}
			return found.ToArray();
		}

		public static T[] FindObjectsOfTypeAll<T>() where T : Object {
			List<T> found = new List<T>();
			foreach (Object o in Scene.assets) if (o is T && o) found.Add((T)o);
			foreach (Object o in cache.Values) if (o is T && o && !found.Contains((T)o)) found.Add((T)o);
			foreach (GameObject go in Scene.objects) {
				if (go is T) found.Add((T)(Object)go);
				foreach (Component c in go.components) if (c is T) found.Add((T)(Object)c);
			}
			return found.ToArray();
		}

		static string FindFile(string path) {
			string dir = Path.GetDirectoryName(Path.Combine(RootPath, path)), name = Path.GetFileName(path);
			if (!Directory.Exists(dir)) return null;
			string json = Path.Combine(dir, name + ".json");
			if (File.Exists(json)) return json;
			string[] files = Directory.GetFiles(dir, name + ".*");
			return files.Length > 0 ? files[0] : null;
		}

		// A prefab is cached as its GameObject; a component type asks for that component of its root.
		static Object LoadFile(string path, string file, Type type) {
			bool component = type != null && typeof(Component).IsAssignableFrom(type);
			Object asset;
			if (!cache.TryGetValue(path, out asset) || !asset || !(type == null || type.IsInstanceOfType(asset) || component && asset is GameObject)) {
				asset = Read(file, component ? typeof(GameObject) : type);
				if (asset == null) return null;
				asset.name = Path.GetFileName(path);
				if (!cache.ContainsKey(path) || !cache[path]) cache[path] = asset;
			}
			return component ? ((GameObject)asset).GetComponent(type) : asset;
		}

		static Object Read(string file, Type type) {
			if (type == typeof(TextAsset) || (type != null && type.IsAssignableFrom(typeof(TextAsset)) && !file.EndsWith(".json")))
				return Text(file);
			JsonElement root;
			try {
				using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file))) root = doc.RootElement.Clone();
			} catch (JsonException) {
				return type == null || type.IsAssignableFrom(typeof(TextAsset)) ? Text(file) : null;
			}
			bool prefab = root.ValueKind == JsonValueKind.Object && (root.TryGetProperty("components", out _) || root.TryGetProperty("children", out _));
			if (type == typeof(GameObject) || (prefab && (type == null || type == typeof(Object)))) return Prefab(root);
			Type named = root.ValueKind == JsonValueKind.Object && root.TryGetProperty("$type", out JsonElement t) ? FindType(t.GetString()) : null;
			if (named == null && (type == null || type == typeof(Object))) return Text(file);
			return (Object)Value(root, named ?? type, null);
		}

		static TextAsset Text(string file) {
			TextAsset asset = new TextAsset();
			asset.data = File.ReadAllBytes(file);
			asset.content = File.ReadAllText(file);
			return asset;
		}

		internal static Type FindType(string name) {
			Type found;
			if (types.TryGetValue(name, out found)) return found;
			// A full name, else a short name, engine objects (components, assets) first.
			for (int pass = 0; pass < 2 && found == null; pass++)
				foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies()) {
					Type[] all;
					try { all = a.GetTypes(); } catch (ReflectionTypeLoadException e) { all = e.Types; }
					foreach (Type t in all)
						if (t != null && (t.FullName == name || t.Name == name && (pass == 1 || typeof(Object).IsAssignableFrom(t)))) { found = t; break; }
					if (found != null) break;
				}
			if (found == null) throw new ArgumentException("Resources: no type named " + name);
			types[name] = found;
			return found;
		}

		// In-prefab references are resolved once the whole prefab is built.
		class Fixup {
			internal object target;
			internal FieldInfo field;
			internal IList list;
			internal int index;
			internal Type type;
			internal string reference;
		}

		static GameObject Prefab(JsonElement root) {
			List<Fixup> fixups = new List<Fixup>();
			bool building = Scene.buildingAsset;
			Scene.buildingAsset = true;
			try {
				GameObject go = Build(root, null, fixups);
				foreach (Fixup f in fixups) {
					object value = Resolve(go, f.reference, f.type);
					if (f.list != null) f.list[f.index] = value; else f.field.SetValue(f.target, value);
				}
				return go;
			} finally {
				Scene.buildingAsset = building;
			}
		}

		static GameObject Build(JsonElement json, Transform parent, List<Fixup> fixups) {
			GameObject go = new GameObject(Get(json, "name", "GameObject"), false);
			go.tag = Get(json, "tag", "Untagged");
			go.layer = json.TryGetProperty("layer", out JsonElement layer) ? layer.GetInt32() : 0;
			go.activeFlag = !json.TryGetProperty("active", out JsonElement active) || active.GetBoolean();
			Transform t = go.transform;
			if (parent != null) { t.parentT = parent; parent.children.Add(t); }
			if (json.TryGetProperty("position", out JsonElement p)) t.localPos = (Vector3)Value(p, typeof(Vector3), null);
			if (json.TryGetProperty("rotation", out JsonElement r)) t.localRot = Quaternion.Euler((Vector3)Value(r, typeof(Vector3), null));
			if (json.TryGetProperty("scale", out JsonElement s)) t.localScl = (Vector3)Value(s, typeof(Vector3), null);
			if (json.TryGetProperty("components", out JsonElement components))
				foreach (JsonElement c in components.EnumerateArray()) {
					Type type = FindType(c.GetProperty("type").GetString());
					Component component = go.GetComponent(type) ?? go.AddComponent(type);
					if (c.TryGetProperty("fields", out JsonElement fields)) SetFields(component, fields, fixups);
				}
			if (json.TryGetProperty("children", out JsonElement children))
				foreach (JsonElement child in children.EnumerateArray()) Build(child, t, fixups);
			return go;
		}

		static string Get(JsonElement json, string key, string fallback) { return json.TryGetProperty(key, out JsonElement v) ? v.GetString() : fallback; }

		static object Resolve(GameObject root, string reference, Type type) {
			string path = reference.Substring(1), component = null;
			int colon = path.IndexOf(':');
			if (colon >= 0) { component = path.Substring(colon + 1); path = path.Substring(0, colon); }
			Transform t = path.Length == 0 ? root.transform : root.transform.Find(path);
			if (t == null) throw new ArgumentException("Resources: no object at " + reference + " in prefab " + root.name);
			if (component != null) return t.go.GetComponent(FindType(component));
			return type == typeof(GameObject) || type == typeof(Object) ? (object)t.go : t.go.GetComponent(type);
		}

		static void SetFields(object target, JsonElement json, List<Fixup> fixups) {
			List<FieldInfo> fields = Serialized.Fields(target.GetType());
			foreach (JsonProperty p in json.EnumerateObject()) {
				if (p.Name == "$type") continue;
				FieldInfo field = fields.Find(f => f.Name == p.Name);
				if (field != null) {
					if (IsLocal(p.Value)) fixups.Add(new Fixup { target = target, field = field, type = field.FieldType, reference = p.Value.GetString() });
					else field.SetValue(target, Value(p.Value, field.FieldType, fixups));
					continue;
				}
				PropertyInfo property = target.GetType().GetProperty(p.Name, BindingFlags.Instance | BindingFlags.Public);
				if (property != null && property.CanWrite) property.SetValue(target, Value(p.Value, property.PropertyType, fixups));
				else Debug.LogWarning("Resources: " + target.GetType().Name + " has no field " + p.Name);
			}
		}

		static bool IsLocal(JsonElement v) { return v.ValueKind == JsonValueKind.String && v.GetString().StartsWith("#"); }

		static object Value(JsonElement v, Type type, List<Fixup> fixups) {
			switch (v.ValueKind) {
			case JsonValueKind.Null:
				return null;
			case JsonValueKind.True:
			case JsonValueKind.False:
				return v.GetBoolean();
			case JsonValueKind.Number:
				if (type.IsEnum) return Enum.ToObject(type, v.GetInt64());
				if (type == typeof(LayerMask)) return (LayerMask)v.GetInt32();
				return Convert.ChangeType(v.GetDouble(), type, CultureInfo.InvariantCulture);
			case JsonValueKind.String:
				string s = v.GetString();
				if (type.IsEnum) return Enum.Parse(type, s, true);
				if (s.StartsWith("@") && typeof(Object).IsAssignableFrom(type)) return Load(s.Substring(1), type);
				return s;
			case JsonValueKind.Array:
				Type element = Serialized.ElementType(type);
				IList list = type.IsArray ? Array.CreateInstance(element, v.GetArrayLength()) : (IList)Activator.CreateInstance(type);
				int i = 0;
				foreach (JsonElement item in v.EnumerateArray()) {
					bool local = IsLocal(item);
					object value = local ? null : Value(item, element, fixups);
					if (type.IsArray) list[i] = value; else list.Add(value);
					if (local) fixups.Add(new Fixup { list = list, index = i, type = element, reference = item.GetString() });
					i++;
				}
				return list;
			default:
				Type actual = v.TryGetProperty("$type", out JsonElement t) ? FindType(t.GetString()) : type;
				object o = typeof(ScriptableObject).IsAssignableFrom(actual) ? ScriptableObject.CreateInstance(actual) : type == typeof(Color) ? new Color(0f, 0f, 0f, 1f) : Serialized.New(actual);
				SetFields(o, v, fixups);
				return o;
			}
		}
	}
}

using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Json;

/// <summary>
/// Reads and writes JSON by reflection. An object is written as its fields: the public ones and
/// those marked JsonName or SerializeField, keyed by their JsonName or else their field name;
/// JsonIgnore and NonSerialized fields are left out. Properties are never written, so back
/// references such as a ring's owner do not loop. Enums are written as their names.
/// JSON is a class (files call JSON.ToObject and [JSON.JsonName]); files that import its
/// attributes do so with "using static JSON;".
/// </summary>
public static class JSON
{
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public class JsonNameAttribute : Attribute
	{
		public readonly string Name;

		public JsonNameAttribute(string name)
		{
			Name = name;
		}
	}

	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public class JsonIgnoreAttribute : Attribute
	{
	}

	private static readonly Dictionary<Type, Func<object, object>> importers = new Dictionary<Type, Func<object, object>>();

	/// <summary>
	/// Objects of type T are then built by the importer from their decoded JSON value.
	/// </summary>
	public static void RegisterImporter<T, TJson>(Func<TJson, T> importer)
	{
		importers[typeof(T)] = value => importer((TJson)value);
	}

	public static T ToObject<T>(string json)
	{
		return (T)FromValue(JsonDecode(json), typeof(T));
	}

	/// <summary>
	/// Gives a Hashtable for an object, an ArrayList for an array, and double, string, bool or null
	/// for the rest.
	/// </summary>
	public static object JsonDecode(string json)
	{
		using (JsonDocument document = JsonDocument.Parse(json))
		{
			return Decode(document.RootElement);
		}
	}

	public static string ToJson(this object obj, bool prettyPrint = false)
	{
		StringBuilder builder = new StringBuilder();
		Write(builder, obj);
		return prettyPrint ? FormatJson(builder.ToString()) : builder.ToString();
	}

	/// <summary>
	/// Puts every member and array item of the JSON text on its own line, indented by depth.
	/// </summary>
	public static string FormatJson(string json)
	{
		StringBuilder builder = new StringBuilder();
		int depth = 0;
		bool inString = false;
		for (int i = 0; i < json.Length; i++)
		{
			char c = json[i];
			if (inString)
			{
				builder.Append(c);
				if (c == '\\') { builder.Append(json[++i]); }
				else if (c == '"') { inString = false; }
				continue;
			}
			switch (c)
			{
				case '"':
					inString = true;
					builder.Append(c);
					break;
				case '{':
				case '[':
					builder.Append(c).Append('\n').Append('\t', ++depth);
					break;
				case '}':
				case ']':
					builder.Append('\n').Append('\t', --depth).Append(c);
					break;
				case ',':
					builder.Append(c).Append('\n').Append('\t', depth);
					break;
				case ':':
					builder.Append(": ");
					break;
				default:
					if (!char.IsWhiteSpace(c)) { builder.Append(c); }
					break;
			}
		}
		return builder.ToString();
	}

	private static object Decode(JsonElement element)
	{
		switch (element.ValueKind)
		{
			case JsonValueKind.Object:
				Hashtable table = new Hashtable();
				foreach (JsonProperty property in element.EnumerateObject())
				{
					table[property.Name] = Decode(property.Value);
				}
				return table;
			case JsonValueKind.Array:
				ArrayList list = new ArrayList();
				foreach (JsonElement item in element.EnumerateArray())
				{
					list.Add(Decode(item));
				}
				return list;
			case JsonValueKind.String:
				return element.GetString();
			case JsonValueKind.Number:
				return element.GetDouble();
			case JsonValueKind.True:
				return true;
			case JsonValueKind.False:
				return false;
			default:
				return null;
		}
	}

	private static IEnumerable<KeyValuePair<string, FieldInfo>> SerializedFields(Type type)
	{
		foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
		{
			JsonNameAttribute name = field.GetCustomAttribute<JsonNameAttribute>();
			if (field.IsDefined(typeof(JsonIgnoreAttribute)) || field.IsNotSerialized ||
				!(field.IsPublic || name != null || field.IsDefined(typeof(UnityEngine.SerializeField))))
			{
				continue;
			}
			yield return new KeyValuePair<string, FieldInfo>(name != null ? name.Name : field.Name, field);
		}
	}

	private static object FromValue(object value, Type type)
	{
		if (value == null)
		{
			return type.IsValueType ? Activator.CreateInstance(type) : null;
		}
		// A class registers its importer in its static constructor, which may not have run yet.
		RuntimeHelpers.RunClassConstructor(type.TypeHandle);
		Func<object, object> importer;
		if (importers.TryGetValue(type, out importer))
		{
			return importer(value);
		}
		if (type.IsInstanceOfType(value))
		{
			return value;
		}
		if (type.IsEnum)
		{
			return value is string ? Enum.Parse(type, (string)value, true) : Enum.ToObject(type, Convert.ToInt64(value));
		}
		if (type.IsPrimitive || type == typeof(string) || type == typeof(decimal))
		{
			return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
		}
		// An object sent as a JSON string, as the game sends system configurations, is read from
		// that string.
		if (value is string)
		{
			return FromValue(JsonDecode((string)value), type);
		}
		if (type.IsArray)
		{
			ArrayList items = (ArrayList)value;
			Array array = Array.CreateInstance(type.GetElementType(), items.Count);
			for (int i = 0; i < items.Count; i++)
			{
				array.SetValue(FromValue(items[i], type.GetElementType()), i);
			}
			return array;
		}
		object result = Activator.CreateInstance(type, true);
		if (result is IDictionary)
		{
			Type[] arguments = type.GetGenericArguments();
			foreach (DictionaryEntry entry in (Hashtable)value)
			{
				((IDictionary)result)[FromValue(entry.Key, arguments[0])] = FromValue(entry.Value, arguments[1]);
			}
		}
		else if (result is IList)
		{
			foreach (object item in (ArrayList)value)
			{
				((IList)result).Add(FromValue(item, type.GetGenericArguments()[0]));
			}
		}
		else
		{
			Hashtable table = (Hashtable)value;
			foreach (KeyValuePair<string, FieldInfo> field in SerializedFields(type))
			{
				if (table.ContainsKey(field.Key))
				{
					field.Value.SetValue(result, FromValue(table[field.Key], field.Value.FieldType));
				}
			}
		}
		return result;
	}

	private static void Write(StringBuilder builder, object value)
	{
		if (value == null)
		{
			builder.Append("null");
		}
		else if (value is string || value is Enum || value is char)
		{
			builder.Append('"');
			foreach (char c in value.ToString())
			{
				switch (c)
				{
					case '"': builder.Append("\\\""); break;
					case '\\': builder.Append("\\\\"); break;
					case '\n': builder.Append("\\n"); break;
					case '\r': builder.Append("\\r"); break;
					case '\t': builder.Append("\\t"); break;
					default:
						if (c < ' ') { builder.Append("\\u").Append(((int)c).ToString("x4")); }
						else { builder.Append(c); }
						break;
				}
			}
			builder.Append('"');
		}
		else if (value is bool)
		{
			builder.Append((bool)value ? "true" : "false");
		}
		else if (value.GetType().IsPrimitive || value is decimal)
		{
			builder.Append(Convert.ToString(value, CultureInfo.InvariantCulture));
		}
		else if (value is IDictionary)
		{
			builder.Append('{');
			string separator = "";
			foreach (DictionaryEntry entry in (IDictionary)value)
			{
				builder.Append(separator);
				Write(builder, entry.Key.ToString());
				builder.Append(':');
				Write(builder, entry.Value);
				separator = ",";
			}
			builder.Append('}');
		}
		else if (value is IEnumerable)
		{
			builder.Append('[');
			string separator = "";
			foreach (object item in (IEnumerable)value)
			{
				builder.Append(separator);
				Write(builder, item);
				separator = ",";
			}
			builder.Append(']');
		}
		else
		{
			builder.Append('{');
			string separator = "";
			foreach (KeyValuePair<string, FieldInfo> field in SerializedFields(value.GetType()))
			{
				builder.Append(separator);
				Write(builder, field.Key);
				builder.Append(':');
				Write(builder, field.Value.GetValue(value));
				separator = ",";
			}
			builder.Append('}');
		}
	}
}

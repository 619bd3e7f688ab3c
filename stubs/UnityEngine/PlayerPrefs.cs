// Stand-in for UnityEngine (Unity engine): PlayerPrefs (kept in <persistentDataPath>/prefs.json, written on every
// change) and JsonUtility (JSON over an object's serialised fields: public or [SerializeField], not [NonSerialized]).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "prefs.json"); } }

		internal static void Load()
		{
			values.Clear();
			if (!File.Exists(FilePath))
				return;
			using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(FilePath)))
				foreach (JsonProperty p in doc.RootElement.EnumerateObject())
					values[p.Name] = p.Value.ValueKind == JsonValueKind.Number ? (object)p.Value.GetInt32() : p.Value.GetString();
		}

		static void Write()
		{
			using (FileStream stream = File.Create(FilePath))
			using (Utf8JsonWriter w = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = true }))
			{
				w.WriteStartObject();
				foreach (KeyValuePair<string, object> p in values)
				{
					if (p.Value is int i)
						w.WriteNumber(p.Key, i);
					else
						w.WriteString(p.Key, (string)p.Value);
				}
				w.WriteEndObject();
			}
		}

		public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }

		public static string GetString(string key, string defaultValue = "") { return values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }

		public static void SetInt(string key, int value)
		{
			values[key] = value;
			// Unity instead holds changes in memory until PlayerPrefs.Save or the application
			// quits.
			Write();
		}

		public static void SetString(string key, string value)
		{
			values[key] = value;
			Write();
		}

		public static void DeleteAll()
		{
			values.Clear();
			Write();
		}
	}

	public static class JsonUtility
	{
		public static string ToJson(object obj)
		{
			MemoryStream stream = new MemoryStream();
			using (Utf8JsonWriter w = new Utf8JsonWriter(stream))
				WriteValue(w, obj.GetType(), obj);
			return Encoding.UTF8.GetString(stream.ToArray());
		}

		public static void FromJsonOverwrite(string json, object objectToOverwrite)
		{
			using (JsonDocument doc = JsonDocument.Parse(json))
				ReadObject(doc.RootElement, objectToOverwrite);
		}

		// Serialised fields, base types' first.
		static List<FieldInfo> Fields(Type type)
		{
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
			{
				List<FieldInfo> own = new List<FieldInfo>();
				foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (!f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && Serialisable(f.FieldType))
						own.Add(f);
				list.InsertRange(0, own);
			}
			return list;
		}

		static bool Serialisable(Type t)
		{
			if (t.IsArray)
				return t.GetArrayRank() == 1 && Serialisable(t.GetElementType());
			// Nested lists and arrays of arrays pass this check and are written and read, where
			// Unity's serializer skips them.
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				return Serialisable(t.GetGenericArguments()[0]);
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t) && (t.IsDefined(typeof(SerializableAttribute)) || t.IsValueType);
		}

		static void WriteValue(Utf8JsonWriter w, Type t, object v)
		{
			if (t == typeof(bool))
				w.WriteBooleanValue((bool)v);
			else if (t == typeof(float))
				w.WriteNumberValue((float)v);
			else if (t == typeof(double))
				w.WriteNumberValue((double)v);
			else if (t.IsPrimitive || t.IsEnum)
				w.WriteNumberValue(Convert.ToInt64(v));
			else if (t == typeof(string))
				w.WriteStringValue((string)v ?? "");
			else if (typeof(IList).IsAssignableFrom(t))
			{
				Type e = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
				w.WriteStartArray();
				if (v != null)
					foreach (object item in (IList)v)
						WriteValue(w, e, item);
				w.WriteEndArray();
			}
			else
			{
				v = v ?? Activator.CreateInstance(t, true);
				w.WriteStartObject();
				foreach (FieldInfo f in Fields(t))
				{
					w.WritePropertyName(f.Name);
					WriteValue(w, f.FieldType, f.GetValue(v));
				}
				w.WriteEndObject();
			}
		}

		static void ReadObject(JsonElement e, object target)
		{
			foreach (FieldInfo f in Fields(target.GetType()))
				if (e.TryGetProperty(f.Name, out JsonElement p))
					f.SetValue(target, ReadValue(p, f.FieldType, f.GetValue(target)));
		}

		static object ReadValue(JsonElement e, Type t, object existing)
		{
			if (t == typeof(bool))
				return e.GetBoolean();
			if (t == typeof(string))
				return e.GetString();
			if (t.IsEnum)
				return Enum.ToObject(t, e.GetInt64());
			if (t.IsPrimitive)
				return Convert.ChangeType(e.GetDouble(), t);
			if (typeof(IList).IsAssignableFrom(t))
			{
				Type et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
				IList list = t.IsArray ? Array.CreateInstance(et, e.GetArrayLength()) : (IList)Activator.CreateInstance(t);
				int i = 0;
				foreach (JsonElement item in e.EnumerateArray())
				{
					object v = ReadValue(item, et, null);
					if (t.IsArray)
						list[i++] = v;
					else
						list.Add(v);
				}
				return list;
			}
			object obj = existing ?? Activator.CreateInstance(t, true);
			ReadObject(e, obj);
			return obj;
		}
	}
}

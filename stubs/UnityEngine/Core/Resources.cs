// Stand-in for part of the Unity engine: Resources (assets the host registers, or files under dataPath/Resources).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();
		static readonly Dictionary<(string, Type), Object> loaded = new Dictionary<(string, Type), Object>();

		// ---- host API ----
		// A registered GameObject becomes a prefab (kept out of the scene, see Engine.MakePrefab).
		public static void Register(string path, Object asset)
		{
			if (asset is GameObject go) Engine.MakePrefab(go);
			registered[Normalize(path)] = asset;
		}
		public static void ClearRegistered() { registered.Clear(); }

		internal static void ResetState()
		{
			registered.Clear();
			loaded.Clear();
		}

		static string Normalize(string path) { return (path ?? "").Replace('\\', '/').Trim('/'); }

		// ---- script API ----
		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path, Type systemTypeInstance)
		{
			Type type = systemTypeInstance ?? typeof(Object);
			string key = Normalize(path);
			if (registered.TryGetValue(key, out Object asset) && asset != null && type.IsInstanceOfType(asset)) return asset;
			if (loaded.TryGetValue((key, type), out Object cached) && cached != null) return cached;
			Object result = LoadFile(key, type);
			if (result != null)
			{
				if (string.IsNullOrEmpty(result.name)) result.name = Path.GetFileName(key);
				loaded[(key, type)] = result;
			}
			return result;
		}

		/// <summary>
		/// Frees nothing in this stub and only returns a new AsyncOperation; Unity unloads every
		/// asset that is no longer referenced.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
		/// <summary>
		/// Only forgets the cache entries in this stub, so the object stays usable and the next
		/// Load reads the file again as a new object; Unity frees the asset's loaded data and
		/// refuses GameObjects and components.
		/// </summary>
		public static void UnloadAsset(Object assetToUnload)
		{
			var keys = new List<(string, Type)>();
			foreach (var pair in loaded)
				if (ReferenceEquals(pair.Value, assetToUnload)) keys.Add(pair.Key);
			foreach (var k in keys) loaded.Remove(k);
		}

		static Object LoadFile(string key, Type type)
		{
			string basePath = Path.Combine(Application.dataPath, "Resources", key);
			string wav = basePath + ".wav";
			if (File.Exists(wav) && type.IsAssignableFrom(typeof(AudioClip)))
			{
				try { return AudioClip.FromWavFile(wav); }
				catch (Exception e) { Debug.LogError("Resources.Load: could not read " + wav + ": " + e.Message); }
			}
			string json = basePath + ".json";
			if (File.Exists(json) && typeof(ScriptableObject).IsAssignableFrom(type) && !type.IsAbstract && type != typeof(ScriptableObject))
			{
				try
				{
					ScriptableObject so = ScriptableObject.CreateInstance(type);
					using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(json)))
						Fill(so, doc.RootElement);
					return so;
				}
				catch (Exception e)
				{
					Debug.LogError("Resources.Load: could not read " + json + ": " + e.Message);
				}
			}
			return null;
		}

		// ---- JSON to fields: public and [SerializeField] fields, recursively ----
		static void Fill(object target, JsonElement obj)
		{
			if (obj.ValueKind != JsonValueKind.Object) return;
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type t = target.GetType(); t != null && t != typeof(ScriptableObject) && t != typeof(Object) && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(flags))
				{
					if (f.IsDefined(typeof(NonSerializedAttribute), false) || !(f.IsPublic || f.IsDefined(typeof(SerializeField), true))) continue;
					if (!TryGetProperty(obj, f.Name, out JsonElement value)) continue;
					f.SetValue(target, Convert(value, f.FieldType, f.GetValue(target)));
				}
			}
		}

		static bool TryGetProperty(JsonElement obj, string name, out JsonElement value)
		{
			if (obj.TryGetProperty(name, out value)) return true;
			foreach (JsonProperty p in obj.EnumerateObject())
				if (string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase)) { value = p.Value; return true; }
			return false;
		}

		static object Convert(JsonElement e, Type type, object existing)
		{
			if (e.ValueKind == JsonValueKind.Null) return type.IsValueType ? Activator.CreateInstance(type) : null;
			if (type == typeof(string)) return e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
			if (type == typeof(bool))
			{
				if (e.ValueKind == JsonValueKind.True || e.ValueKind == JsonValueKind.False) return e.GetBoolean();
				if (e.ValueKind == JsonValueKind.Number) return e.GetDouble() != 0;
				return bool.Parse(e.GetString());
			}
			if (type.IsEnum)
			{
				if (e.ValueKind == JsonValueKind.Number) return Enum.ToObject(type, e.GetInt64());
				return Enum.Parse(type, e.GetString(), true);
			}
			if (type.IsPrimitive || type == typeof(decimal))
			{
				double d = e.ValueKind == JsonValueKind.Number ? e.GetDouble() : double.Parse(e.GetString(), CultureInfo.InvariantCulture);
				return System.Convert.ChangeType(d, type, CultureInfo.InvariantCulture);
			}
			if (type.IsArray && type.GetArrayRank() == 1)
			{
				Type el = type.GetElementType();
				var items = new List<object>();
				if (e.ValueKind == JsonValueKind.Array) foreach (JsonElement item in e.EnumerateArray()) items.Add(Convert(item, el, null));
				Array arr = Array.CreateInstance(el, items.Count);
				for (int i = 0; i < items.Count; i++) arr.SetValue(items[i], i);
				return arr;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				Type el = type.GetGenericArguments()[0];
				var list = (IList)Activator.CreateInstance(type);
				if (e.ValueKind == JsonValueKind.Array) foreach (JsonElement item in e.EnumerateArray()) list.Add(Convert(item, el, null));
				return list;
			}
			if (typeof(Object).IsAssignableFrom(type))
				return e.ValueKind == JsonValueKind.String ? Load(e.GetString(), type) : null;
			if (e.ValueKind == JsonValueKind.Object)
			{
				object inst = existing ?? Activator.CreateInstance(type, true);
				Fill(inst, e);
				return inst;
			}
			return existing;
		}
	}
}

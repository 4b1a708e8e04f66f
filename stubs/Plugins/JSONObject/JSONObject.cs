// Stand-in for the JSONObject plug-in: a JSON value as a tree, read with System.Text.Json. An
// object keeps its member names in `keys` and their values in `list` (same order); an array keeps
// its items in `list`; strings, numbers and booleans are in `str`, `n` and `b`. Text that is not
// valid JSON (or is empty) gives a NULL value; nothing here throws on bad input.
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

public class JSONObject
{
	public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }

	public Type type = Type.NULL;
	public List<string> keys = new List<string>();
	public List<JSONObject> list = new List<JSONObject>();
	public string str;
	/// <summary>The number (a float, so a whole number prints without decimals: 300 prints "300").</summary>
	public float n;
	public bool b;

	/// <summary>An empty object.</summary>
	public JSONObject()
	{
		type = Type.OBJECT;
	}

	public JSONObject(Type t)
	{
		type = t;
	}

	/// <summary>Parses the text; invalid or empty text gives a NULL value.</summary>
	public JSONObject(string text)
	{
		if (string.IsNullOrWhiteSpace(text)) return;
		try
		{
			using (JsonDocument doc = JsonDocument.Parse(text))
				Fill(doc.RootElement);
		}
		catch (System.Exception)
		{
			Clear();
		}
	}

	public JSONObject(bool value)
	{
		type = Type.BOOL;
		b = value;
	}

	public JSONObject(float value)
	{
		type = Type.NUMBER;
		n = value;
	}

	public static JSONObject CreateStringObject(string value)
	{
		JSONObject o = new JSONObject(Type.STRING);
		o.str = value ?? "";
		return o;
	}

	void Clear()
	{
		type = Type.NULL;
		keys.Clear();
		list.Clear();
		str = null;
		n = 0f;
		b = false;
	}

	void Fill(JsonElement e)
	{
		switch (e.ValueKind)
		{
			case JsonValueKind.Object:
				type = Type.OBJECT;
				foreach (JsonProperty p in e.EnumerateObject())
				{
					JSONObject child = new JSONObject(Type.NULL);
					child.Fill(p.Value);
					keys.Add(p.Name);
					list.Add(child);
				}
				break;
			case JsonValueKind.Array:
				type = Type.ARRAY;
				foreach (JsonElement item in e.EnumerateArray())
				{
					JSONObject child = new JSONObject(Type.NULL);
					child.Fill(item);
					list.Add(child);
				}
				break;
			case JsonValueKind.String:
				type = Type.STRING;
				str = e.GetString();
				break;
			case JsonValueKind.Number:
				type = Type.NUMBER;
				n = (float)e.GetDouble();
				break;
			case JsonValueKind.True:
			case JsonValueKind.False:
				type = Type.BOOL;
				b = e.GetBoolean();
				break;
			default:
				type = Type.NULL;
				break;
		}
	}

	/// <summary>The number of members (object) or items (array); 0 otherwise.</summary>
	public int Count
	{
		get { return list.Count; }
	}

	public bool IsNull
	{
		get { return type == Type.NULL; }
	}

	/// <summary>The member's value, or null when this is not an object or has no such member.</summary>
	public JSONObject GetField(string name)
	{
		if (type != Type.OBJECT) return null;
		int i = keys.IndexOf(name);
		return (i >= 0) ? list[i] : null;
	}

	public bool HasField(string name)
	{
		return GetField(name) != null;
	}

	public void AddField(string name, string value)
	{
		AddField(name, CreateStringObject(value));
	}

	public void AddField(string name, int value)
	{
		AddField(name, new JSONObject((float)value));
	}

	public void AddField(string name, float value)
	{
		AddField(name, new JSONObject(value));
	}

	public void AddField(string name, bool value)
	{
		AddField(name, new JSONObject(value));
	}

	/// <summary>Adds a member (a NULL value turns into an object first; an array's items get their indices as names).</summary>
	public void AddField(string name, JSONObject value)
	{
		if (type != Type.OBJECT)
		{
			if (type == Type.ARRAY)
			{
				keys.Clear();
				for (int i = 0; i < list.Count; ++i) keys.Add(i.ToString());
			}
			else
			{
				keys.Clear();
				list.Clear();
			}
			type = Type.OBJECT;
		}
		keys.Add(name);
		list.Add(value ?? new JSONObject(Type.NULL));
	}

	/// <summary>The value as JSON text.</summary>
	public override string ToString()
	{
		using (MemoryStream stream = new MemoryStream())
		{
			JsonWriterOptions options = new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
			using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, options))
				Write(writer);
			return Encoding.UTF8.GetString(stream.ToArray());
		}
	}

	void Write(Utf8JsonWriter w)
	{
		switch (type)
		{
			case Type.OBJECT:
				w.WriteStartObject();
				for (int i = 0; i < list.Count; ++i)
				{
					w.WritePropertyName(i < keys.Count ? keys[i] : i.ToString());
					list[i].Write(w);
				}
				w.WriteEndObject();
				break;
			case Type.ARRAY:
				w.WriteStartArray();
				foreach (JSONObject item in list) item.Write(w);
				w.WriteEndArray();
				break;
			case Type.STRING:
				w.WriteStringValue(str ?? "");
				break;
			case Type.NUMBER:
				if (float.IsNaN(n) || float.IsInfinity(n)) w.WriteNullValue();
				else w.WriteNumberValue(n);
				break;
			case Type.BOOL:
				w.WriteBooleanValue(b);
				break;
			default:
				w.WriteNullValue();
				break;
		}
	}
}

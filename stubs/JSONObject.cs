// Stand-in for the JSONObject library: a JSON tree that parses text (with System.Text.Json) and prints it back; fields keep their order.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Json;

public class JSONObject {
	public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }

	public Type type = Type.NULL;
	public List<JSONObject> list;
	public List<string> keys;
	public string str;
	public float n;
	public bool b;

	static readonly JSONObject nullObject = new JSONObject();
	// One shared null object, so returned sentinels compare equal by reference; a failed parse is a separate NULL object whose ToString() is "null".
	public static JSONObject nullJO { get { return nullObject; } }

	public JSONObject() { }

	public JSONObject(Type t) {
		type = t;
		if (t == Type.OBJECT) { list = new List<JSONObject>(); keys = new List<string>(); }
		else if (t == Type.ARRAY) list = new List<JSONObject>();
	}

	// maxDepth, storeExcessLevels and strict are accepted and ignored; text that does not parse leaves a NULL object.
	public JSONObject(string text, int maxDepth = -2, bool storeExcessLevels = false, bool strict = false) {
		try {
			using (JsonDocument doc = JsonDocument.Parse(text)) Set(doc.RootElement);
		} catch (Exception) {
			type = Type.NULL; list = null; keys = null;
		}
	}

	void Set(JsonElement e) {
		switch (e.ValueKind) {
		case JsonValueKind.Object:
			type = Type.OBJECT; list = new List<JSONObject>(); keys = new List<string>();
			foreach (JsonProperty p in e.EnumerateObject()) { keys.Add(p.Name); list.Add(From(p.Value)); }
			break;
		case JsonValueKind.Array:
			type = Type.ARRAY; list = new List<JSONObject>();
			foreach (JsonElement c in e.EnumerateArray()) list.Add(From(c));
			break;
		case JsonValueKind.String: type = Type.STRING; str = e.GetString(); break;
		case JsonValueKind.Number: type = Type.NUMBER; n = (float)e.GetDouble(); break;
		case JsonValueKind.True:
		case JsonValueKind.False: type = Type.BOOL; b = e.GetBoolean(); break;
		}
	}

	static JSONObject From(JsonElement e) {
		JSONObject o = new JSONObject();
		o.Set(e);
		return o;
	}

	/// <summary>
	/// A null obj is appended as given; the library's Add skips a null argument.
	/// </summary>
	public void Add(JSONObject obj) {
		if (type != Type.ARRAY) {
			type = Type.ARRAY;
			keys = null;
			if (list == null) list = new List<JSONObject>();
		}
		list.Add(obj);
	}

	public void AddField(string name, bool val) { AddField(name, new JSONObject { type = Type.BOOL, b = val }); }
	public void AddField(string name, string val) { AddField(name, new JSONObject { type = Type.STRING, str = val }); }
	public void AddField(string name, int val) { AddField(name, new JSONObject { type = Type.NUMBER, n = val }); }
	public void AddField(string name, float val) { AddField(name, new JSONObject { type = Type.NUMBER, n = val }); }

	/// <summary>
	/// Making a non-object into an object here drops any elements it held; the library keeps an
	/// array's elements under the keys "0", "1" and so on, and skips a null obj.
	/// </summary>
	public void AddField(string name, JSONObject obj) {
		if (type != Type.OBJECT) {
			type = Type.OBJECT; list = new List<JSONObject>(); keys = new List<string>();
		}
		keys.Add(name);
		list.Add(obj);
	}

	public JSONObject GetField(string name) {
		if (type != Type.OBJECT) return null;
		int i = keys.IndexOf(name);
		return i < 0 ? null : list[i];
	}

	public bool HasField(string name) { return GetField(name) != null; }

	public bool HasFields(string[] names) {
		foreach (string name in names)
			if (!HasField(name)) return false;
		return true;
	}

	public string Print(bool pretty = false) {
		using (MemoryStream ms = new MemoryStream()) {
			using (Utf8JsonWriter w = new Utf8JsonWriter(ms, new JsonWriterOptions { Indented = pretty })) Write(w);
			return Encoding.UTF8.GetString(ms.ToArray());
		}
	}

	void Write(Utf8JsonWriter w) {
		switch (type) {
		case Type.OBJECT:
			w.WriteStartObject();
			for (int i = 0; i < list.Count; i++) { w.WritePropertyName(keys[i]); list[i].Write(w); }
			w.WriteEndObject();
			break;
		case Type.ARRAY:
			w.WriteStartArray();
			foreach (JSONObject c in list) c.Write(w);
			w.WriteEndArray();
			break;
		case Type.STRING: w.WriteStringValue(str); break;
		case Type.NUMBER: w.WriteNumberValue(n); break;
		case Type.BOOL: w.WriteBooleanValue(b); break;
		default: w.WriteNullValue(); break;
		}
	}

	public override string ToString() { return Print(); }
}

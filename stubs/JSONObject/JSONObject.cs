// Stand-in for JSONObject, the JSON parse/print class (HubManager, GMSData, Request use it). It parses
// and prints JSON for real: an OBJECT keeps its field values in `list` (names in a parallel, private
// key list, in input order), an ARRAY its items; numbers are kept exactly for printing and read as
// float `n`. print() gives compact JSON, print(true) an indented one. Input that is not JSON, or (with
// strict) whose top level is not an object or array, gives a NULL object. BOOL is the type of
// true/false values.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

/// <summary>
/// Parses JSON text with a recursive reader into a tree of these objects, and prints such a tree
/// back out as JSON.
/// </summary>
public class JSONObject
{
	public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }

	public Type type = Type.NULL;
	public List<JSONObject> list = new List<JSONObject>();
	public string str;
	public bool b;
	/// <summary>
	/// The field names are private here, while the public JSONObject exposes its keys as a public
	/// list.
	/// </summary>
	List<string> keys = new List<string>();
	double number;

	public float n
	{
		get { return (float)number; }
	}

	public JSONObject(Type t)
	{
		type = t;
	}

	public JSONObject(string text, bool strict = false)
	{
		string trimmed = text == null ? string.Empty : text.Trim();
		if (strict && !(trimmed.StartsWith("{") || trimmed.StartsWith("[")))
			return;
		int pos = 0;
		JSONObject parsed = Parse(trimmed, ref pos);
		if (parsed == null || pos != trimmed.Length)
			return;
		type = parsed.type;
		list = parsed.list;
		keys = parsed.keys;
		str = parsed.str;
		number = parsed.number;
		b = parsed.b;
	}

	public JSONObject(Dictionary<string, string> dic)
	{
		type = Type.OBJECT;
		foreach (KeyValuePair<string, string> pair in dic)
			AddField(pair.Key, pair.Value);
	}

	public JSONObject this[int index]
	{
		get { return list[index]; }
	}

	public void Add(JSONObject obj)
	{
		if (type == Type.NULL)
			type = Type.ARRAY;
		list.Add(obj ?? new JSONObject(Type.NULL));
	}

	public bool HasField(string name)
	{
		return keys.Contains(name);
	}

	/// <summary>The value of the first field so named, or null if there is none.</summary>
	public JSONObject GetField(string name)
	{
		int index = keys.IndexOf(name);
		return index < 0 ? null : list[index];
	}

	public void AddField(string name, string val)
	{
		JSONObject obj = new JSONObject(Type.STRING);
		obj.str = val;
		AddField(name, obj);
	}

	public void AddField(string name, int val)
	{
		JSONObject obj = new JSONObject(Type.NUMBER);
		obj.number = val;
		AddField(name, obj);
	}

	public void AddField(string name, JSONObject obj)
	{
		if (type == Type.NULL)
			type = Type.OBJECT;
		keys.Add(name);
		list.Add(obj ?? new JSONObject(Type.NULL));
	}

	public string print(bool pretty = false)
	{
		StringBuilder sb = new StringBuilder();
		Print(sb, pretty, 0);
		return sb.ToString();
	}

	public override string ToString()
	{
		return print();
	}

	void Print(StringBuilder sb, bool pretty, int depth)
	{
		switch (type)
		{
			case Type.STRING:
				Quote(sb, str);
				break;
			case Type.NUMBER:
				if (Math.Abs(number) < 1e15 && number == Math.Floor(number))
					sb.Append(((long)number).ToString(CultureInfo.InvariantCulture));
				else
					sb.Append(number.ToString("R", CultureInfo.InvariantCulture));
				break;
			case Type.BOOL:
				sb.Append(b ? "true" : "false");
				break;
			case Type.OBJECT:
			case Type.ARRAY:
				bool isObject = type == Type.OBJECT;
				sb.Append(isObject ? '{' : '[');
				for (int i = 0; i < list.Count; i++)
				{
					if (i > 0)
						sb.Append(',');
					if (pretty)
						sb.Append('\n').Append('\t', depth + 1);
					if (isObject)
					{
						Quote(sb, keys[i]);
						sb.Append(pretty ? ": " : ":");
					}
					list[i].Print(sb, pretty, depth + 1);
				}
				if (pretty && list.Count > 0)
					sb.Append('\n').Append('\t', depth);
				sb.Append(isObject ? '}' : ']');
				break;
			default:
				sb.Append("null");
				break;
		}
	}

	static void Quote(StringBuilder sb, string s)
	{
		sb.Append('"');
		foreach (char c in s ?? string.Empty)
		{
			switch (c)
			{
				case '"': sb.Append("\\\""); break;
				case '\\': sb.Append("\\\\"); break;
				case '\b': sb.Append("\\b"); break;
				case '\f': sb.Append("\\f"); break;
				case '\n': sb.Append("\\n"); break;
				case '\r': sb.Append("\\r"); break;
				case '\t': sb.Append("\\t"); break;
				default:
					if (c < ' ')
						sb.Append("\\u").Append(((int)c).ToString("x4"));
					else
						sb.Append(c);
					break;
			}
		}
		sb.Append('"');
	}

	/// <summary>Parses one value at pos (skipping white space around it); null if the text is not JSON there.</summary>
	static JSONObject Parse(string s, ref int pos)
	{
		SkipSpace(s, ref pos);
		if (pos >= s.Length)
			return null;
		JSONObject obj;
		char c = s[pos];
		if (c == '{' || c == '[')
		{
			bool isObject = c == '{';
			char close = isObject ? '}' : ']';
			obj = new JSONObject(isObject ? Type.OBJECT : Type.ARRAY);
			pos++;
			SkipSpace(s, ref pos);
			if (pos < s.Length && s[pos] == close)
				pos++;
			else
			{
				while (true)
				{
					if (isObject)
					{
						SkipSpace(s, ref pos);
						string key = ParseString(s, ref pos);
						SkipSpace(s, ref pos);
						if (key == null || pos >= s.Length || s[pos] != ':')
							return null;
						pos++;
						obj.keys.Add(key);
					}
					JSONObject item = Parse(s, ref pos);
					if (item == null)
						return null;
					obj.list.Add(item);
					if (pos < s.Length && s[pos] == ',')
						pos++;
					else if (pos < s.Length && s[pos] == close)
					{
						pos++;
						break;
					}
					else
						return null;
				}
			}
		}
		else if (c == '"')
		{
			obj = new JSONObject(Type.STRING);
			obj.str = ParseString(s, ref pos);
			if (obj.str == null)
				return null;
		}
		else if (c == '-' || (c >= '0' && c <= '9'))
		{
			int start = pos;
			while (pos < s.Length && "+-0123456789.eE".IndexOf(s[pos]) >= 0)
				pos++;
			double value;
			if (!double.TryParse(s.Substring(start, pos - start), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
				return null;
			obj = new JSONObject(Type.NUMBER);
			obj.number = value;
		}
		else if (string.CompareOrdinal(s, pos, "true", 0, 4) == 0 || string.CompareOrdinal(s, pos, "false", 0, 5) == 0)
		{
			obj = new JSONObject(Type.BOOL);
			obj.b = c == 't';
			pos += obj.b ? 4 : 5;
		}
		else if (string.CompareOrdinal(s, pos, "null", 0, 4) == 0)
		{
			obj = new JSONObject(Type.NULL);
			pos += 4;
		}
		else
			return null;
		SkipSpace(s, ref pos);
		return obj;
	}

	/// <summary>Reads a quoted string at pos with its escapes (\uXXXX too) undone; null if malformed.</summary>
	static string ParseString(string s, ref int pos)
	{
		if (pos >= s.Length || s[pos] != '"')
			return null;
		StringBuilder sb = new StringBuilder();
		pos++;
		while (pos < s.Length)
		{
			char c = s[pos++];
			if (c == '"')
				return sb.ToString();
			if (c != '\\')
			{
				sb.Append(c);
				continue;
			}
			if (pos >= s.Length)
				return null;
			char e = s[pos++];
			switch (e)
			{
				case '"': sb.Append('"'); break;
				case '\\': sb.Append('\\'); break;
				case '/': sb.Append('/'); break;
				case 'b': sb.Append('\b'); break;
				case 'f': sb.Append('\f'); break;
				case 'n': sb.Append('\n'); break;
				case 'r': sb.Append('\r'); break;
				case 't': sb.Append('\t'); break;
				case 'u':
					int code;
					if (pos + 4 > s.Length || !int.TryParse(s.Substring(pos, 4), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out code))
						return null;
					sb.Append((char)code);
					pos += 4;
					break;
				default:
					return null;
			}
		}
		return null;
	}

	static void SkipSpace(string s, ref int pos)
	{
		while (pos < s.Length && char.IsWhiteSpace(s[pos]))
			pos++;
	}
}

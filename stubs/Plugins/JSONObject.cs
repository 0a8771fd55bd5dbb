// Stand-in for the JSONObject plug-in: parses the JSON that the Android side sends NativeManager.
// An object or array keeps its values in list (and an object its keys in keys); a string is str, a
// number n, a boolean b. A text that does not parse gives a null-typed object, which tests false.
using System.Collections.Generic;
using System.Globalization;
using System.Text;

public class JSONObject
{
	public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }
	public Type type = Type.NULL;
	public List<JSONObject> list = new List<JSONObject>();
	public List<string> keys = new List<string>();
	public string str;
	public double n;
	public bool b;

	JSONObject() { }

	public JSONObject(string text)
	{
		int pos = 0;
		try { Parse(text ?? "", ref pos, this); }
		catch (System.Exception) { Clear(); }
	}

	public static implicit operator bool(JSONObject o) { return o != null && o.type != Type.NULL; }

	public JSONObject GetField(string name)
	{
		int i = keys.IndexOf(name);
		return type == Type.OBJECT && i >= 0 ? list[i] : null;
	}

	public void Clear()
	{
		type = Type.NULL;
		list.Clear();
		keys.Clear();
		str = null;
	}

	static void Skip(string s, ref int p) { while (p < s.Length && char.IsWhiteSpace(s[p])) p++; }

	static void Parse(string s, ref int p, JSONObject o)
	{
		Skip(s, ref p);
		char c = s[p];
		if (c == '{' || c == '[')
		{
			o.type = c == '{' ? Type.OBJECT : Type.ARRAY;
			p++;
			Skip(s, ref p);
			if (s[p] == (c == '{' ? '}' : ']')) { p++; return; }
			while (true)
			{
				if (o.type == Type.OBJECT)
				{
					Skip(s, ref p);
					o.keys.Add(ReadString(s, ref p));
					Skip(s, ref p);
					p++; // ':'
				}
				JSONObject child = new JSONObject();
				Parse(s, ref p, child);
				o.list.Add(child);
				Skip(s, ref p);
				if (s[p++] != ',') return;
			}
		}
		if (c == '"') { o.type = Type.STRING; o.str = ReadString(s, ref p); return; }
		if (s.Substring(p).StartsWith("true")) { o.type = Type.BOOL; o.b = true; p += 4; return; }
		if (s.Substring(p).StartsWith("false")) { o.type = Type.BOOL; p += 5; return; }
		if (s.Substring(p).StartsWith("null")) { o.type = Type.NULL; p += 4; return; }
		int start = p;
		while (p < s.Length && "+-.0123456789eE".IndexOf(s[p]) >= 0) p++;
		o.type = Type.NUMBER;
		o.n = double.Parse(s.Substring(start, p - start), CultureInfo.InvariantCulture);
	}

	static string ReadString(string s, ref int p)
	{
		StringBuilder sb = new StringBuilder();
		p++; // opening quote
		while (s[p] != '"')
		{
			if (s[p] == '\\')
			{
				p++;
				switch (s[p])
				{
				case 'n': sb.Append('\n'); break;
				case 't': sb.Append('\t'); break;
				case 'u': sb.Append((char)int.Parse(s.Substring(p + 1, 4), NumberStyles.HexNumber)); p += 4; break;
				default: sb.Append(s[p]); break;
				}
			}
			else sb.Append(s[p]);
			p++;
		}
		p++;
		return sb.ToString();
	}
}

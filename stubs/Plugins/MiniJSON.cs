// Stands in for the MiniJSON plug-in (JSON text to and from Hashtable/ArrayList), handing on to System.Text.Json.
using System;
using System.Collections;
using System.Globalization;
using System.Text;
using System.Text.Json;

public static class MiniJSON
{
	public static object jsonDecode(string json)
	{
		if (json == null)
			return null;
		try
		{
			using (JsonDocument doc = JsonDocument.Parse(json))
				return Decode(doc.RootElement);
		}
		catch (Exception e) when (e is JsonException || e is FormatException)
		{
			return null;
		}
	}

	public static string jsonEncode(object json)
	{
		var sb = new StringBuilder();
		Encode(json, sb);
		return sb.ToString();
	}

	static object Decode(JsonElement e)
	{
		switch (e.ValueKind)
		{
			case JsonValueKind.Object:
				var table = new Hashtable();
				foreach (JsonProperty p in e.EnumerateObject())
					table[p.Name] = Decode(p.Value);
				return table;
			case JsonValueKind.Array:
				var list = new ArrayList();
				foreach (JsonElement item in e.EnumerateArray())
					list.Add(Decode(item));
				return list;
			case JsonValueKind.String: return e.GetString();
			case JsonValueKind.Number: return e.GetDouble();
			case JsonValueKind.True: return true;
			case JsonValueKind.False: return false;
			default: return null;
		}
	}

	static void Encode(object value, StringBuilder sb)
	{
		switch (value)
		{
			case null:
				sb.Append("null");
				break;
			case string s:
				Quote(s, sb);
				break;
			case bool b:
				sb.Append(b ? "true" : "false");
				break;
			case IDictionary d:
				sb.Append('{');
				bool firstKey = true;
				foreach (DictionaryEntry entry in d)
				{
					if (!firstKey)
						sb.Append(',');
					firstKey = false;
					Quote(Convert.ToString(entry.Key, CultureInfo.InvariantCulture), sb);
					sb.Append(':');
					Encode(entry.Value, sb);
				}
				sb.Append('}');
				break;
			case IList l:
				sb.Append('[');
				for (int i = 0; i < l.Count; i++)
				{
					if (i > 0)
						sb.Append(',');
					Encode(l[i], sb);
				}
				sb.Append(']');
				break;
			case char c:
				Quote(c.ToString(), sb);
				break;
			case IConvertible n when IsNumber(n):
				sb.Append(Convert.ToString(n, CultureInfo.InvariantCulture));
				break;
			default:
				// Any other type is written here as its ToString in quotes, whereas MiniJSON's own
				// encoder can't serialize such a value and gives null for the whole text.
				Quote(value.ToString(), sb);
				break;
		}
	}

	static void Quote(string s, StringBuilder sb)
	{
		sb.Append('"');
		foreach (char c in s)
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

	static bool IsNumber(IConvertible n)
	{
		TypeCode t = n.GetTypeCode();
		return t >= TypeCode.SByte && t <= TypeCode.Decimal;
	}
}

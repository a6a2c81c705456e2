// Stand-in for the JSONObject library (global JSONObject): a JSON tree parsed with Newtonsoft.Json.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class JSONObject
{
	/// <summary>
	/// The library's BAKED type is missing from this enum.
	/// </summary>
	public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }

	public Type type = Type.NULL;
	public List<JSONObject> list;
	public List<string> keys;
	public string str;
	public float n;
	public long i;
	public bool b;

	public JSONObject(string str)
	{
		JToken token = null;
		if (!string.IsNullOrWhiteSpace(str))
		{
			try
			{
				using var reader = new JsonTextReader(new StringReader(str)) { DateParseHandling = DateParseHandling.None, FloatParseHandling = FloatParseHandling.Double };
				token = JToken.ReadFrom(reader);
			}
			catch (JsonException)
			{
				token = null;
			}
		}
		Fill(token);
	}

	JSONObject(JToken token)
	{
		Fill(token);
	}

	void Fill(JToken token)
	{
		if (token == null)
			return;
		switch (token.Type)
		{
			case JTokenType.Object:
				type = Type.OBJECT;
				list = new List<JSONObject>();
				keys = new List<string>();
				foreach (var p in ((JObject)token).Properties())
				{
					keys.Add(p.Name);
					list.Add(new JSONObject(p.Value));
				}
				break;
			case JTokenType.Array:
				type = Type.ARRAY;
				list = new List<JSONObject>();
				foreach (var item in (JArray)token)
					list.Add(new JSONObject(item));
				break;
			case JTokenType.Integer:
				type = Type.NUMBER;
				i = token.Value<long>();
				n = i;
				break;
			case JTokenType.Float:
				type = Type.NUMBER;
				double d = token.Value<double>();
				n = (float)d;
				i = (long)d;
				break;
			case JTokenType.Boolean:
				type = Type.BOOL;
				b = token.Value<bool>();
				break;
			case JTokenType.String:
				type = Type.STRING;
				str = token.Value<string>();
				break;
		}
	}

	public float f => n;

	public int Count => list == null ? -1 : list.Count;

	public JSONObject this[int index] => list != null && index >= 0 && index < list.Count ? list[index] : null;

	// The value of the first field called `name`, or null when there is none.
	public JSONObject GetField(string name)
	{
		if (type != Type.OBJECT || keys == null)
			return null;
		int k = keys.IndexOf(name);
		return k < 0 ? null : list[k];
	}

	public static implicit operator bool(JSONObject o)
	{
		return !ReferenceEquals(o, null);
	}
}

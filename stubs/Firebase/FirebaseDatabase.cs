// Stand-in for the Firebase Realtime Database for Unity (Firebase.Database): one in-process JSON tree kept in <ServerStatePath>/firebase-database.json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Firebase.Database
{
	public sealed class FirebaseDatabase
	{
		public static FirebaseDatabase DefaultInstance { get; } = new FirebaseDatabase();

		FirebaseDatabase()
		{
		}

		public DatabaseReference RootReference
		{
			get { return new DatabaseReference(new string[0]); }
		}
	}

	public sealed class DatabaseException : Exception
	{
		internal DatabaseException(string message) : base(message)
		{
		}
	}

	public class Query
	{
		internal enum OrderKind { Key, Child }

		internal readonly string[] m_Path;
		internal OrderKind m_Order = OrderKind.Key;
		internal string[] m_OrderChild;
		internal bool m_HasStart, m_HasEnd;
		internal JToken m_StartValue, m_EndValue;
		internal string m_StartKey, m_EndKey;
		internal int m_LimitFirst = -1, m_LimitLast = -1;

		internal Query(string[] path)
		{
			m_Path = path;
		}

		internal bool HasParams
		{
			get { return m_Order != OrderKind.Key || m_HasStart || m_HasEnd || m_LimitFirst >= 0 || m_LimitLast >= 0; }
		}

		Query Copy()
		{
			var q = (Query)MemberwiseClone();
			return q;
		}

		public Query OrderByChild(string path)
		{
			Query q = Copy();
			q.m_Order = OrderKind.Child;
			q.m_OrderChild = DatabaseTree.Split(path);
			return q;
		}

		public Query LimitToFirst(int limit)
		{
			if (limit <= 0)
			{
				throw new ArgumentException("The limit must be positive.", nameof(limit));
			}
			Query q = Copy();
			q.m_LimitFirst = limit;
			return q;
		}

		public Query LimitToLast(int limit)
		{
			if (limit <= 0)
			{
				throw new ArgumentException("The limit must be positive.", nameof(limit));
			}
			Query q = Copy();
			q.m_LimitLast = limit;
			return q;
		}

		public Query StartAt(double value, string key)
		{
			Query q = Copy();
			q.m_HasStart = true;
			q.m_StartValue = new JValue(value);
			q.m_StartKey = key;
			return q;
		}

		public Query EndAt(double value, string key)
		{
			Query q = Copy();
			q.m_HasEnd = true;
			q.m_EndValue = new JValue(value);
			q.m_EndKey = key;
			return q;
		}

		/// <summary>
		/// Reads the local tree at once and returns an already finished task, unlike the SDK, whose
		/// task finishes later, when the server answers.
		/// </summary>
		public Task<DataSnapshot> GetValueAsync()
		{
			try
			{
				return Task.FromResult(DatabaseTree.Read(this));
			}
			catch (Exception e)
			{
				return Task.FromException<DataSnapshot>(e);
			}
		}
	}

	public sealed class DatabaseReference : Query
	{
		internal DatabaseReference(string[] path) : base(path)
		{
		}

		internal string KeyName
		{
			get { return m_Path.Length == 0 ? null : m_Path[m_Path.Length - 1]; }
		}

		public DatabaseReference Child(string pathString)
		{
			return new DatabaseReference(m_Path.Concat(DatabaseTree.Split(pathString)).ToArray());
		}

		/// <summary>
		/// The value is written and saved to the state file before the finished task is returned,
		/// while the SDK finishes its task only when the server has confirmed the write.
		/// </summary>
		public Task SetValueAsync(object value)
		{
			try
			{
				DatabaseTree.Write(m_Path, DatabaseTree.FromObject(value));
				return Task.CompletedTask;
			}
			catch (Exception e)
			{
				return Task.FromException(e);
			}
		}

		public Task SetRawJsonValueAsync(string jsonValue)
		{
			try
			{
				DatabaseTree.Write(m_Path, DatabaseTree.Normalize(DatabaseTree.Parse(jsonValue)));
				return Task.CompletedTask;
			}
			catch (Exception e)
			{
				return Task.FromException(e is JsonException ? new DatabaseException("Invalid JSON: " + e.Message) : e);
			}
		}

		/// <summary>
		/// The handler runs exactly once, on the stored value; the SDK may call it several times,
		/// starting from its locally cached value, which can be null, and retrying while the server
		/// value differs.
		/// </summary>
		public Task<DataSnapshot> RunTransaction(Func<MutableData, TransactionResult> transaction)
		{
			var data = new MutableData(DatabaseTree.ToValue(DatabaseTree.Get(m_Path)));
			TransactionResult result;
			try
			{
				result = transaction(data);
			}
			catch (Exception e)
			{
				return Task.FromException<DataSnapshot>(new DatabaseException("The transaction handler threw: " + e.Message));
			}
			if (result == null || !result.IsSuccess)
			{
				return Task.FromException<DataSnapshot>(new DatabaseException("The transaction was aborted."));
			}
			try
			{
				DatabaseTree.Write(m_Path, DatabaseTree.FromObject(data.Value));
			}
			catch (Exception e)
			{
				return Task.FromException<DataSnapshot>(e);
			}
			return Task.FromResult(new DataSnapshot(KeyName, DatabaseTree.Get(m_Path), null));
		}
	}

	public sealed class MutableData
	{
		internal MutableData(object value)
		{
			Value = value;
		}

		public object Value { get; set; }
	}

	public sealed class TransactionResult
	{
		TransactionResult(bool success)
		{
			IsSuccess = success;
		}

		public bool IsSuccess { get; }

		public static TransactionResult Success(MutableData resultData)
		{
			return new TransactionResult(true);
		}

		public static TransactionResult Abort()
		{
			return new TransactionResult(false);
		}
	}

	public sealed class DataSnapshot
	{
		readonly string m_Key;
		readonly JToken m_Node;
		readonly List<DataSnapshot> m_Ordered;

		internal DataSnapshot(string key, JToken node, List<DataSnapshot> ordered)
		{
			m_Key = key;
			m_Node = node;
			m_Ordered = ordered;
		}

		public bool Exists
		{
			get { return m_Node != null; }
		}

		public string Key
		{
			get { return m_Key; }
		}

		public object Value
		{
			get { return DatabaseTree.ToValue(m_Node); }
		}

		/// <summary>
		/// useExportFormat is ignored because this stub keeps no priorities, while the SDK's export
		/// format adds the priority to the value.
		/// </summary>
		public object GetValue(bool useExportFormat)
		{
			return Value;
		}

		public IEnumerable<DataSnapshot> Children
		{
			get
			{
				if (m_Ordered != null)
				{
					return m_Ordered.ToList();
				}
				if (m_Node is JObject obj)
				{
					return obj.Properties().OrderBy(p => p.Name, DatabaseTree.KeyOrder).Select(p => new DataSnapshot(p.Name, p.Value, null)).ToList();
				}
				return new List<DataSnapshot>();
			}
		}

		public DataSnapshot Child(string path)
		{
			string[] parts = DatabaseTree.Split(path);
			JToken node = m_Node;
			foreach (string part in parts)
			{
				node = (node as JObject)?[part];
			}
			return new DataSnapshot(parts.Length == 0 ? m_Key : parts[parts.Length - 1], node, null);
		}

		public string GetRawJsonValue()
		{
			return m_Node == null ? null : JsonConvert.SerializeObject(Value, Formatting.None);
		}

		public override string ToString()
		{
			return "DataSnapshot { key = " + m_Key + ", value = " + GetRawJsonValue() + " }";
		}
	}

	static class DatabaseTree
	{
		const string FileName = "firebase-database.json";
		static JToken s_Root;
		static bool s_Loaded;

		static DatabaseTree()
		{
			UnityEngine.Engine.Resetting += () =>
			{
				s_Root = null;
				s_Loaded = false;
			};
		}

		internal static readonly IComparer<string> KeyOrder = Comparer<string>.Create(CompareKeys);

		static bool IsIntKey(string key, out int value)
		{
			value = 0;
			if (key.Length == 0 || (key.Length > 1 && (key[0] == '0' || key.StartsWith("-0"))))
			{
				return false;
			}
			return int.TryParse(key, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out value);
		}

		internal static int CompareKeys(string a, string b)
		{
			bool ia = IsIntKey(a, out int na), ib = IsIntKey(b, out int nb);
			if (ia && ib)
			{
				return na.CompareTo(nb);
			}
			if (ia != ib)
			{
				return ia ? -1 : 1;
			}
			return string.CompareOrdinal(a, b);
		}

		internal static string[] Split(string path)
		{
			if (path == null)
			{
				throw new DatabaseException("The path must not be null.");
			}
			string[] parts = path.Split('/', StringSplitOptions.RemoveEmptyEntries);
			foreach (string part in parts)
			{
				if (part.IndexOfAny(new[] { '.', '#', '$', '[', ']' }) >= 0)
				{
					throw new DatabaseException("Invalid Firebase Database path: " + path + ". Keys must not contain '.', '#', '$', '[' or ']'.");
				}
			}
			return parts;
		}

		static string StateFile
		{
			get
			{
				string dir = UnityEngine.Engine.ServerStatePath;
				return string.IsNullOrEmpty(dir) ? null : Path.Combine(dir, FileName);
			}
		}

		static void EnsureLoaded()
		{
			if (s_Loaded)
			{
				return;
			}
			s_Loaded = true;
			s_Root = null;
			string file = StateFile;
			string seed = string.IsNullOrEmpty(UnityEngine.Engine.ServerContentPath) ? null : Path.Combine(UnityEngine.Engine.ServerContentPath, "firebase", "database.json");
			if (file != null && File.Exists(file))
			{
				s_Root = Normalize(Parse(File.ReadAllText(file)));
			}
			else if (seed != null && File.Exists(seed))
			{
				s_Root = Normalize(Parse(File.ReadAllText(seed)));
			}
		}

		static void Save()
		{
			string file = StateFile;
			if (file == null)
			{
				return;
			}
			Directory.CreateDirectory(Path.GetDirectoryName(file));
			File.WriteAllText(file, s_Root == null ? "null" : s_Root.ToString(Formatting.Indented));
		}

		internal static JToken Get(string[] path)
		{
			EnsureLoaded();
			JToken node = s_Root;
			foreach (string part in path)
			{
				node = (node as JObject)?[part];
			}
			return node?.DeepClone();
		}

		internal static void Write(string[] path, JToken value)
		{
			EnsureLoaded();
			s_Root = With(s_Root, path, 0, value);
			Save();
		}

		static JToken With(JToken node, string[] path, int index, JToken value)
		{
			if (index == path.Length)
			{
				return value;
			}
			JObject obj = node as JObject ?? new JObject();
			JToken child = With(obj[path[index]], path, index + 1, value);
			if (child == null)
			{
				obj.Remove(path[index]);
			}
			else
			{
				obj[path[index]] = child;
			}
			return obj.Count == 0 ? null : obj;
		}

		internal static JToken Parse(string json)
		{
			if (json == null)
			{
				return null;
			}
			using (var reader = new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None, FloatParseHandling = FloatParseHandling.Double })
			{
				JToken token = JToken.ReadFrom(reader);
				if (reader.Read() && reader.TokenType != JsonToken.Comment)
				{
					throw new JsonReaderException("Additional text after the JSON value.");
				}
				return token;
			}
		}

		static long Now
		{
			get { return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(); }
		}

		internal static JToken Normalize(JToken token)
		{
			switch (token)
			{
				case null:
					return null;
				case JObject obj:
				{
					if (obj.Count == 1 && obj[".sv"] is JValue sv && sv.Type == JTokenType.String && (string)sv == "timestamp")
					{
						return new JValue(Now);
					}
					var result = new JObject();
					foreach (JProperty p in obj.Properties())
					{
						JToken child = Normalize(p.Value);
						if (child != null)
						{
							result[p.Name] = child;
						}
					}
					return result.Count == 0 ? null : result;
				}
				case JArray array:
				{
					var result = new JObject();
					for (int i = 0; i < array.Count; i++)
					{
						JToken child = Normalize(array[i]);
						if (child != null)
						{
							result[i.ToString(CultureInfo.InvariantCulture)] = child;
						}
					}
					return result.Count == 0 ? null : result;
				}
				case JValue value:
					switch (value.Type)
					{
						case JTokenType.Null:
						case JTokenType.Undefined:
							return null;
						case JTokenType.Integer:
							return new JValue(Convert.ToInt64(value.Value, CultureInfo.InvariantCulture));
						case JTokenType.Float:
							return Number(Convert.ToDouble(value.Value, CultureInfo.InvariantCulture));
						case JTokenType.Boolean:
							return new JValue((bool)value);
						default:
							return new JValue(Convert.ToString(value.Value, CultureInfo.InvariantCulture));
					}
				default:
					throw new DatabaseException("Unsupported JSON value: " + token.Type);
			}
		}

		static JValue Number(double d)
		{
			if (double.IsNaN(d) || double.IsInfinity(d))
			{
				throw new DatabaseException("Numbers must be finite.");
			}
			if (Math.Floor(d) == d && d >= long.MinValue && d <= long.MaxValue)
			{
				return new JValue((long)d);
			}
			return new JValue(d);
		}

		internal static JToken FromObject(object value)
		{
			switch (value)
			{
				case null:
					return null;
				case JToken token:
					return Normalize(token);
				case string s:
					return new JValue(s);
				case bool b:
					return new JValue(b);
				case char c:
					return new JValue(c.ToString());
				case sbyte or byte or short or ushort or int or uint or long:
					return new JValue(Convert.ToInt64(value, CultureInfo.InvariantCulture));
				case ulong ul:
					return ul <= long.MaxValue ? new JValue((long)ul) : Number(ul);
				case float or double or decimal:
					return Number(Convert.ToDouble(value, CultureInfo.InvariantCulture));
				case Enum e:
					return new JValue(Convert.ToInt64(e, CultureInfo.InvariantCulture));
				case IDictionary dictionary:
				{
					if (dictionary.Count == 1 && dictionary.Contains(".sv") && "timestamp".Equals(dictionary[".sv"]))
					{
						return new JValue(Now);
					}
					var obj = new JObject();
					foreach (DictionaryEntry entry in dictionary)
					{
						string key = Convert.ToString(entry.Key, CultureInfo.InvariantCulture);
						if (key.Length == 0 || key.IndexOfAny(new[] { '.', '#', '$', '[', ']', '/' }) >= 0)
						{
							throw new DatabaseException("Invalid key in value: '" + key + "'.");
						}
						JToken child = FromObject(entry.Value);
						if (child != null)
						{
							obj[key] = child;
						}
					}
					return obj.Count == 0 ? null : obj;
				}
				case IEnumerable list:
				{
					var obj = new JObject();
					int i = 0;
					foreach (object item in list)
					{
						JToken child = FromObject(item);
						if (child != null)
						{
							obj[i.ToString(CultureInfo.InvariantCulture)] = child;
						}
						i++;
					}
					return obj.Count == 0 ? null : obj;
				}
				default:
					throw new DatabaseException("Unsupported value type " + value.GetType().FullName + ": use a string, number, bool, dictionary or list.");
			}
		}

		internal static object ToValue(JToken token)
		{
			switch (token)
			{
				case null:
					return null;
				case JObject obj:
				{
					var props = obj.Properties().OrderBy(p => p.Name, KeyOrder).ToList();
					int max = -1;
					bool array = props.Count > 0;
					foreach (JProperty p in props)
					{
						if (!IsIntKey(p.Name, out int n) || n < 0)
						{
							array = false;
							break;
						}
						max = Math.Max(max, n);
					}
					if (array && max < 2 * props.Count)
					{
						var list = new List<object>(new object[max + 1]);
						foreach (JProperty p in props)
						{
							list[int.Parse(p.Name, CultureInfo.InvariantCulture)] = ToValue(p.Value);
						}
						return list;
					}
					var dictionary = new Dictionary<string, object>();
					foreach (JProperty p in props)
					{
						dictionary[p.Name] = ToValue(p.Value);
					}
					return dictionary;
				}
				case JValue value:
					switch (value.Type)
					{
						case JTokenType.Integer:
							return Convert.ToInt64(value.Value, CultureInfo.InvariantCulture);
						case JTokenType.Float:
							return Convert.ToDouble(value.Value, CultureInfo.InvariantCulture);
						case JTokenType.Boolean:
							return (bool)value;
						case JTokenType.Null:
							return null;
						default:
							return Convert.ToString(value.Value, CultureInfo.InvariantCulture);
					}
				default:
					return token.ToString(Formatting.None);
			}
		}

		static int Rank(JToken v)
		{
			switch (v?.Type)
			{
				case null:
				case JTokenType.Null:
					return 0;
				case JTokenType.Boolean:
					return (bool)v ? 2 : 1;
				case JTokenType.Integer:
				case JTokenType.Float:
					return 3;
				case JTokenType.String:
					return 4;
				default:
					return 5;
			}
		}

		static int CompareValues(JToken a, JToken b)
		{
			int ra = Rank(a), rb = Rank(b);
			if (ra != rb)
			{
				return ra.CompareTo(rb);
			}
			if (ra == 3)
			{
				return ((double)a).CompareTo((double)b);
			}
			if (ra == 4)
			{
				return string.CompareOrdinal((string)a, (string)b);
			}
			return 0;
		}

		static JToken OrderValue(Query q, JToken child)
		{
			JToken node = child;
			foreach (string part in q.m_OrderChild)
			{
				node = (node as JObject)?[part];
			}
			return node;
		}

		static int CompareBound(Query q, string key, JToken child, JToken boundValue, string boundKey)
		{
			if (q.m_Order == Query.OrderKind.Key)
			{
				string bound = boundKey ?? (boundValue == null ? null : Convert.ToString(((JValue)boundValue).Value, CultureInfo.InvariantCulture));
				return CompareKeys(key, bound);
			}
			int c = CompareValues(OrderValue(q, child), boundValue);
			if (c != 0 || boundKey == null)
			{
				return c;
			}
			return CompareKeys(key, boundKey);
		}

		internal static DataSnapshot Read(Query q)
		{
			string key = q.m_Path.Length == 0 ? null : q.m_Path[q.m_Path.Length - 1];
			JToken node = Get(q.m_Path);
			if (!q.HasParams)
			{
				return new DataSnapshot(key, node, null);
			}
			var items = new List<KeyValuePair<string, JToken>>();
			if (node is JObject obj)
			{
				foreach (JProperty p in obj.Properties())
				{
					items.Add(new KeyValuePair<string, JToken>(p.Name, p.Value));
				}
			}
			if (q.m_Order == Query.OrderKind.Child)
			{
				items.Sort((a, b) =>
				{
					int c = CompareValues(OrderValue(q, a.Value), OrderValue(q, b.Value));
					return c != 0 ? c : CompareKeys(a.Key, b.Key);
				});
			}
			else
			{
				items.Sort((a, b) => CompareKeys(a.Key, b.Key));
			}
			if (q.m_HasStart)
			{
				items = items.Where(i => CompareBound(q, i.Key, i.Value, q.m_StartValue, q.m_StartKey) >= 0).ToList();
			}
			if (q.m_HasEnd)
			{
				items = items.Where(i => CompareBound(q, i.Key, i.Value, q.m_EndValue, q.m_EndKey) <= 0).ToList();
			}
			if (q.m_LimitFirst >= 0)
			{
				items = items.Take(q.m_LimitFirst).ToList();
			}
			if (q.m_LimitLast >= 0)
			{
				items = items.Skip(Math.Max(0, items.Count - q.m_LimitLast)).ToList();
			}
			if (items.Count == 0)
			{
				return new DataSnapshot(key, null, new List<DataSnapshot>());
			}
			var result = new JObject();
			var ordered = new List<DataSnapshot>();
			foreach (var item in items)
			{
				result[item.Key] = item.Value;
				ordered.Add(new DataSnapshot(item.Key, item.Value, null));
			}
			return new DataSnapshot(key, result, ordered);
		}
	}
}

// Stand-in for the Unity engine's serializer: Instantiate's cloning, JsonUtility (over Newtonsoft.Json, with
// Unity's field rules) and the inspector attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	[AttributeUsage(AttributeTargets.Field)] public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public sealed class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
	[AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
	[AttributeUsage(AttributeTargets.Method)] public sealed class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
	[AttributeUsage(AttributeTargets.Class)] public sealed class CreateAssetMenuAttribute : Attribute { }

	static class Cloner
	{
		internal static Object Instantiate(Object original, Transform parent, bool worldPositionStays, Tuple<Vector3, Quaternion> pose)
		{
			if (original == null)
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null)
			{
				Object copy = (Object)CloneValue(original, new Dictionary<object, object>(), true);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<object, object>();
			var created = new List<GameObject>();
			Engine.Suspend();
			GameObject clone;
			try
			{
				clone = CloneTree(source, map, created);
				foreach (KeyValuePair<object, object> pair in map.ToList())
					if (pair.Key is Component c && !(c is Transform))
						CopyFields(c, pair.Value, map);
				clone.name = source.name + "(Clone)";
				clone.m_IsAsset = false;
				Transform t = clone.transform;
				if (pose != null)
				{
					t.SetParent(parent, false);
					t.position = pose.Item1;
					t.rotation = pose.Item2;
				}
				else if (parent != null)
				{
					if (worldPositionStays)
					{
						t.position = source.transform.position;
						t.rotation = source.transform.rotation;
						t.SetParent(parent, true);
					}
					else
						t.SetParent(parent, false);
				}
			}
			finally
			{
				Engine.Resume(created);
			}
			return original is GameObject ? clone : (Object)map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<object, object> map, List<GameObject> created)
		{
			GameObject go = new GameObject(src.name) { tag = src.tag, layer = src.layer };
			go.m_Active = src.m_Active;
			created.Add(go);
			map[src] = go;
			map[src.transform] = go.transform;
			go.transform.m_LocalPosition = src.transform.m_LocalPosition;
			go.transform.m_LocalRotation = src.transform.m_LocalRotation;
			go.transform.m_LocalScale = src.transform.m_LocalScale;
			if (src.transform is RectTransform rs)
				CopyFields(rs, go.transform, map);
			foreach (Component c in src.m_Components)
			{
				if (c is Transform || c.m_Destroyed)
					continue;
				Component nc = (Component)Activator.CreateInstance(c.GetType(), true);
				if (c is Behaviour b)
					((Behaviour)nc).m_Enabled = b.m_Enabled;
				go.AttachComponent(nc);
				map[c] = nc;
			}
			foreach (Transform child in src.transform.m_Children)
			{
				GameObject cc = CloneTree(child.gameObject, map, created);
				cc.transform.m_Parent = go.transform;
				go.transform.m_Children.Add(cc.transform);
			}
			return go;
		}

		internal static bool IsSerialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsNotSerialized)
				return false;
			return f.IsPublic || f.GetCustomAttribute<SerializeField>() != null;
		}

		static IEnumerable<FieldInfo> Fields(Type t)
		{
			for (; t != null && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					yield return f;
		}

		static void CopyFields(object src, object dst, Dictionary<object, object> map)
		{
			bool engineType = src.GetType().Assembly == typeof(Object).Assembly;
			foreach (FieldInfo f in Fields(src.GetType()))
			{
				if (f.IsStatic || f.IsNotSerialized || f.IsInitOnly && !engineType)
					continue;
				if (!engineType && !IsSerialized(f))
					continue;
				if (f.IsInitOnly)
					continue;
				f.SetValue(dst, CloneValue(f.GetValue(src), map, false));
			}
		}

		static object CloneValue(object v, Dictionary<object, object> map, bool top)
		{
			if (v == null)
				return null;
			Type t = v.GetType();
			if (v is Object o && !top)
				return map.TryGetValue(o, out object m) ? m : o;
			if (t.IsPrimitive || t.IsEnum || v is string || v is Delegate)
				return v;
			if (v is Events.UnityEventBase)
				return Activator.CreateInstance(t, true);
			if (v is Array a)
			{
				Array na = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++)
					na.SetValue(CloneValue(a.GetValue(i), map, false), i);
				return na;
			}
			if (v is IList list && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList nl = (IList)Activator.CreateInstance(t);
				foreach (object e in list)
					nl.Add(CloneValue(e, map, false));
				return nl;
			}
			if (t.IsValueType)
			{
				if (t.IsSerializable && Fields(t).Any(f => !f.FieldType.IsValueType))
				{
					object box = v;
					object nv = Activator.CreateInstance(t);
					CopyAll(box, nv, map);
					return nv;
				}
				return v;
			}
			if (t.IsSerializable || top)
			{
				object n = top ? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
				if (!top)
				{
					ConstructorInfo ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
					if (ctor != null)
						ctor.Invoke(n, null);
				}
				CopyAll(v, n, map);
				return n;
			}
			// A public or SerializeField field whose class is not marked Serializable ends up
			// sharing the same object with the clone here. Unity does not serialize such a field,
			// so its clone keeps the value from its own initializer.
			return v;
		}

		static void CopyAll(object src, object dst, Dictionary<object, object> map)
		{
			foreach (FieldInfo f in Fields(src.GetType()))
				if (!f.IsStatic && !f.IsNotSerialized && !f.IsInitOnly)
					f.SetValue(dst, CloneValue(f.GetValue(src), map, false));
		}
	}

	public static class JsonUtility
	{
		sealed class UnityContractResolver : DefaultContractResolver
		{
			protected override List<MemberInfo> GetSerializableMembers(Type objectType)
			{
				var members = new List<MemberInfo>();
				for (Type t = objectType; t != null && t != typeof(object); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (!f.IsStatic && !f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.GetCustomAttribute<SerializeField>() != null) && Serializable(f.FieldType))
							members.Add(f);
				return members;
			}

			static bool Serializable(Type t)
			{
				if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal))
					return true;
				// Object references are left out of the JSON, whereas Unity's JsonUtility writes
				// them as instance IDs.
				if (typeof(Object).IsAssignableFrom(t) || typeof(Delegate).IsAssignableFrom(t))
					return false;
				if (t.IsArray)
					return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && Serializable(t.GetElementType());
				if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
					return Serializable(t.GetGenericArguments()[0]);
				if (t.IsGenericType)
					return false;
				return t.IsSerializable || t.Assembly == typeof(Object).Assembly && t.IsValueType;
			}

			protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
			{
				JsonProperty p = base.CreateProperty(member, memberSerialization);
				p.Readable = true;
				p.Writable = true;
				p.PropertyName = member.Name;
				return p;
			}

			protected override JsonObjectContract CreateObjectContract(Type objectType)
			{
				JsonObjectContract c = base.CreateObjectContract(objectType);
				if (!objectType.IsValueType && objectType.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) is ConstructorInfo ctor)
					c.DefaultCreator = () => ctor.Invoke(null);
				return c;
			}
		}

		static readonly JsonSerializerSettings s_Settings = new JsonSerializerSettings
		{
			ContractResolver = new UnityContractResolver(),
			ObjectCreationHandling = ObjectCreationHandling.Replace,
			NullValueHandling = NullValueHandling.Include,
			MissingMemberHandling = MissingMemberHandling.Ignore,
			FloatFormatHandling = FloatFormatHandling.DefaultValue,
		};

		public static string ToJson(object obj) { return ToJson(obj, false); }
		public static string ToJson(object obj, bool prettyPrint)
		{
			if (obj == null)
				return string.Empty;
			Type t = obj.GetType();
			if (t.IsPrimitive || obj is string || t.IsArray || obj is IList)
				return "{}";
			Newtonsoft.Json.Linq.JToken token = Newtonsoft.Json.Linq.JToken.FromObject(obj, JsonSerializer.Create(s_Settings));
			Fill(token, t);
			return token.ToString(prettyPrint ? Formatting.Indented : Formatting.None);
		}

		/// <summary>Unity writes no nulls: a missing string, array, list or serializable object goes out empty.</summary>
		static void Fill(Newtonsoft.Json.Linq.JToken token, Type t)
		{
			if (token is Newtonsoft.Json.Linq.JArray arr)
			{
				Type e = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
				for (int i = 0; i < arr.Count; i++)
					arr[i] = FillValue(arr[i], e);
				return;
			}
			if (!(token is Newtonsoft.Json.Linq.JObject o))
				return;
			for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
				foreach (FieldInfo f in bt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (o.TryGetValue(f.Name, out Newtonsoft.Json.Linq.JToken v))
						o[f.Name] = FillValue(v, f.FieldType);
		}

		static Newtonsoft.Json.Linq.JToken FillValue(Newtonsoft.Json.Linq.JToken v, Type ft)
		{
			if (v.Type == Newtonsoft.Json.Linq.JTokenType.Null)
			{
				if (ft == typeof(string))
					return "";
				if (ft.IsArray || ft.IsGenericType)
					return new Newtonsoft.Json.Linq.JArray();
				if (ft.IsClass && ft.GetConstructor(Type.EmptyTypes) != null)
					v = Newtonsoft.Json.Linq.JToken.FromObject(Activator.CreateInstance(ft), JsonSerializer.Create(s_Settings));
				else
					return v;
			}
			Fill(v, ft);
			return v;
		}

		public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }
		public static object FromJson(string json, Type type)
		{
			if (string.IsNullOrEmpty(json))
				return null;
			try
			{
				// No check rejects MonoBehaviour or ScriptableObject types, whereas Unity's
				// FromJson throws an ArgumentException for them.
				return JsonConvert.DeserializeObject(json, type, s_Settings);
			}
			catch (JsonException e)
			{
				throw new ArgumentException("JSON parse error: " + e.Message, e);
			}
		}
		public static void FromJsonOverwrite(string json, object objectToOverwrite)
		{
			if (string.IsNullOrEmpty(json))
				return;
			JsonConvert.PopulateObject(json, objectToOverwrite, s_Settings);
		}
	}
}

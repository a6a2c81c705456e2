using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Start
{
	/// <summary>
	/// Puts a scene together as the scene file would: the objects the scene lists, then what the serializer fills in.
	/// References to engine types get blank placeholders, references to the game's own components get the scene's
	/// instance of that type (made on first need), arrays and lists start empty, and inspector data comes from
	/// Resources/Inspector/&lt;Type&gt;.json.
	/// </summary>
	public class SceneBuilder
	{
		static readonly Assembly GameAssembly = typeof(MainMenu).Assembly;
		readonly List<Component> m_Components = new List<Component>();
		readonly HashSet<Component> m_Filled = new HashSet<Component>();
		readonly HashSet<Type> m_ActiveTypes = new HashSet<Type>();
		readonly Dictionary<Component, JObject> m_Data = new Dictionary<Component, JObject>();
		readonly HashSet<(object, FieldInfo)> m_None = new HashSet<(object, FieldInfo)>();

		/// <summary>A root object holding the given component, active unless told otherwise.</summary>
		public T Add<T>(bool active = true) where T : Component
		{
			return Add<T>(new GameObject(typeof(T).Name), active);
		}

		public T Add<T>(GameObject go, bool active = true) where T : Component
		{
			T c = go.GetComponent<T>() ?? go.AddComponent<T>();
			go.SetActive(active);
			Track(c);
			return c;
		}

		public T Child<T>(Component parent, string name, bool active = true) where T : Component
		{
			GameObject go = new GameObject(name);
			go.transform.SetParent(parent.transform, false);
			return Add<T>(go, active);
		}

		/// <summary>Game components of these types that the scene makes on first need start active.</summary>
		public void Active(params Type[] types)
		{
			foreach (Type t in types)
				m_ActiveTypes.Add(t);
		}

		public T Get<T>() where T : Component
		{
			return (T)Instance(typeof(T), null, null);
		}

		void Track(Component c)
		{
			if (!m_Components.Contains(c))
				m_Components.Add(c);
		}

		/// <summary>Fills every component of the scene, and those it makes on the way.</summary>
		public void Fill()
		{
			for (int i = 0; i < m_Components.Count; i++)
			{
				Component c = m_Components[i];
				if (!m_Filled.Add(c) || c.GetType().Assembly != GameAssembly)
					continue;
				string file = Path.Combine(Resources.Root, "Inspector", c.GetType().Name + ".json");
				if (File.Exists(file))
					ApplyData(c, JObject.Parse(File.ReadAllText(file)));
				if (m_Data.TryGetValue(c, out JObject own))
					ApplyData(c, own);
				FillObject(c, c.GetType(), c);
			}
		}

		Component Instance(Type type, Component owner, string fieldName)
		{
			Component found = m_Components.FirstOrDefault(c => type.IsInstanceOfType(c) && c);
			if (found != null || owner == null)
				return found;
			return Make(type, owner, fieldName);
		}

		Component Make(Type type, Component owner, string fieldName)
		{
			GameObject go = new GameObject(fieldName);
			go.transform.SetParent(owner.transform, false);
			Component c = go.AddComponent(type);
			if (type.Assembly == GameAssembly)
				go.SetActive(m_ActiveTypes.Contains(type));
			Track(c);
			return c;
		}

		static IEnumerable<FieldInfo> SerializedFields(Type t)
		{
			for (; t != null && t != typeof(object) && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.GetCustomAttribute<SerializeField>() != null))
						yield return f;
		}

		void FillObject(object target, Type type, Component owner)
		{
			foreach (FieldInfo f in SerializedFields(type))
			{
				object v = f.GetValue(target);
				if ((v is Object o && !o || v == null) && !m_None.Contains((target, f)))
				{
					object filled = Blank(f.FieldType, owner, f.Name);
					if (filled != null)
						f.SetValue(target, filled);
				}
				else if (IsPlainSerializable(f.FieldType))
					FillObject(v, f.FieldType, owner);
				else if (IsStruct(f.FieldType))
				{
					FillObject(v, f.FieldType, owner);
					f.SetValue(target, v);
				}
				else if (v is IList list)
					for (int i = 0; i < list.Count; i++)
						if (list[i] == null && Element(f.FieldType) is Type et && typeof(Object).IsAssignableFrom(et))
							list[i] = Blank(et, owner, f.Name + i);
						else if (list[i] != null && (IsPlainSerializable(list[i].GetType()) || IsStruct(list[i].GetType())))
						{
							object item = list[i];
							FillObject(item, item.GetType(), owner);
							list[i] = item;
						}
			}
		}

		/// <summary>A serializable struct of the game's, filled as its classes are.</summary>
		static bool IsStruct(Type t)
		{
			return t.IsValueType && !t.IsPrimitive && !t.IsEnum && t.IsSerializable && t.Assembly == GameAssembly;
		}

		static bool IsPlainSerializable(Type t)
		{
			return t.IsClass && t.IsSerializable && t != typeof(string) && !typeof(Object).IsAssignableFrom(t) && !t.IsArray && !t.IsGenericType
				&& !typeof(Delegate).IsAssignableFrom(t) && !typeof(UnityEngine.Events.UnityEventBase).IsAssignableFrom(t);
		}

		static Type Element(Type t)
		{
			return t.IsArray ? t.GetElementType() : t.IsGenericType ? t.GetGenericArguments()[0] : null;
		}

		object Blank(Type t, Component owner, string name)
		{
			if (t == typeof(string))
				return string.Empty;
			if (t.IsArray)
				return Array.CreateInstance(t.GetElementType(), 0);
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				return Activator.CreateInstance(t);
			if (t == typeof(GameObject))
				return Placeholder(owner, name);
			if (t == typeof(Transform))
				return Placeholder(owner, name).transform;
			if (t == typeof(RectTransform))
				return (RectTransform)Placeholder(owner, name).transform;
			if (typeof(Component).IsAssignableFrom(t))
			{
				if (t.IsAbstract)
					return null;
				if (t.Assembly == GameAssembly || t.Assembly != typeof(Object).Assembly)
					return Instance(t, owner, name);
				return Placeholder(owner, name).AddComponent(t);
			}
			if (typeof(Object).IsAssignableFrom(t))
			{
				if (t == typeof(Texture) || t == typeof(Texture2D))
					return new Texture2D(4, 4) { name = name };
				if (t == typeof(RenderTexture))
					return new RenderTexture(Screen.width, Screen.height, 0) { name = name };
				if (t.IsAbstract || t.GetConstructor(Type.EmptyTypes) == null)
					return null;
				Object asset = (Object)Activator.CreateInstance(t);
				asset.name = name;
				return asset;
			}
			if (typeof(UnityEngine.Events.UnityEventBase).IsAssignableFrom(t))
				return Activator.CreateInstance(t);
			if (IsPlainSerializable(t) && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
			{
				object o = Activator.CreateInstance(t, true);
				FillObject(o, t, owner);
				return o;
			}
			return null;
		}

		static GameObject Placeholder(Component owner, string name)
		{
			GameObject go = new GameObject(name);
			go.transform.SetParent(owner.transform, false);
			return go;
		}

		/// <summary>
		/// Inspector data: the serializable fields as JsonUtility reads them; a field that holds objects (a component,
		/// a GameObject, an asset, or an array of them) takes a count, or an array whose elements are names or, for game
		/// components, that element's own inspector data; null leaves a single one at None.
		/// </summary>
		void ApplyData(Component c, JObject data)
		{
			JsonUtility.FromJsonOverwrite(data.ToString(), c);
			Objects(c, data, c);
		}

		/// <summary>
		/// The object-holding fields the data names, in the target and in the serializable classes and structs it
		/// holds (a struct is changed in its box, which is returned).
		/// </summary>
		object Objects(object target, JObject data, Component c)
		{
			foreach (JProperty p in data.Properties())
			{
				FieldInfo f = SerializedFields(target.GetType()).FirstOrDefault(x => x.Name == p.Name);
				Type et = f == null ? null : Element(f.FieldType);
				if (f == null)
					continue;
				if (typeof(Object).IsAssignableFrom(f.FieldType) && p.Value.Type == JTokenType.Null)
					m_None.Add((target, f));
				else if (typeof(Object).IsAssignableFrom(f.FieldType))
					f.SetValue(target, Item(f.FieldType, p.Value, c, f.Name));
				else if (p.Value is JObject o && f.GetValue(target) is object v && (IsPlainSerializable(f.FieldType) || IsStruct(f.FieldType)))
					f.SetValue(target, Objects(v, o, c));
				else if (p.Value is JArray nested && f.GetValue(target) is IList list && et != null && (IsPlainSerializable(et) || IsStruct(et)))
					for (int i = 0; i < nested.Count && i < list.Count; i++)
						if (nested[i] is JObject io && list[i] != null)
							list[i] = Objects(list[i], io, c);
				if (et == null || !typeof(Object).IsAssignableFrom(et))
					continue;
				int count = p.Value.Type == JTokenType.Integer ? (int)p.Value : p.Value is JArray a ? a.Count : 0;
				Array items = Array.CreateInstance(et, count);
				for (int i = 0; i < count; i++)
					items.SetValue(Item(et, p.Value is JArray arr ? arr[i] : null, c, f.Name + i), i);
				f.SetValue(target, f.FieldType.IsArray ? items : Activator.CreateInstance(f.FieldType, items));
			}
			return target;
		}

		object Item(Type t, JToken item, Component owner, string name)
		{
			if (item is JObject data && typeof(Component).IsAssignableFrom(t) && t.Assembly == GameAssembly)
			{
				Component made = Make(t, owner, name);
				m_Data[made] = data;
				return made;
			}
			if (item != null && item.Type == JTokenType.String)
				return Named(t, (string)item, owner);
			return Fresh(t, owner, name);
		}

		/// <summary>A new element of an object array: its own placeholder or component.</summary>
		object Fresh(Type t, Component owner, string name)
		{
			if (typeof(Component).IsAssignableFrom(t) && t.Assembly == GameAssembly)
				return Make(t, owner, name);
			return Blank(t, owner, name);
		}

		/// <summary>An asset named in the data (a blank one of that name), or a game component of the named type.</summary>
		object Named(Type t, string name, Component owner)
		{
			Type named = GameAssembly.GetType(name);
			if (named != null && t.IsAssignableFrom(named) && typeof(Component).IsAssignableFrom(named))
				return Make(named, owner, name);
			object o = Blank(t, owner, name);
			if (o is Object obj && !(o is Component) && !(o is GameObject))
				obj.name = name;
			return o;
		}
	}
}

// Part of the engine stand-in: objects, components, game objects and the engine's cloning of them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string m_Name = string.Empty;

		public virtual string name { get { return m_Name; } set { m_Name = value; } }

		public static bool operator ==(Object x, Object y)
		{
			bool xNull = (object)x == null || x.destroyed;
			bool yNull = (object)y == null || y.destroyed;
			if (xNull || yNull)
				return xNull && yNull;
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y) { return !(x == y); }

		public static implicit operator bool(Object o) { return (object)o != null && !o.destroyed; }

		/// <summary>
		/// Equals here is plain reference identity, so a destroyed object does not equal null
		/// through Equals, unlike Unity, where Equals follows the same destroyed-counts-as-null
		/// rule as the == operator above.
		/// </summary>
		public override bool Equals(object other) { return ReferenceEquals(this, other); }

		public override int GetHashCode() { return base.GetHashCode(); }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static Object Instantiate(Object original)
		{
			return Cloner.Clone(original, null, null);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Cloner.Clone(original, position, rotation);
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Cloner.Clone(original, null, null);
		}

		public static void Destroy(Object obj) { Destroy(obj, 0); }

		public static void Destroy(Object obj, float t)
		{
			if (obj)
				EngineHost.QueueDestroy(obj, Time.time + t);
		}

	}

	public class Component : Object
	{
		internal GameObject m_GameObject;

		public GameObject gameObject { get { return m_GameObject; } }
		public virtual Transform transform { get { return m_GameObject.transform; } }
		public override string name { get { return m_GameObject.name; } set { m_GameObject.name = value; } }
		public string tag { get { return m_GameObject.tag; } set { m_GameObject.tag = value; } }

		public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() { return m_GameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return m_GameObject.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return m_GameObject.GetComponentInParent<T>(); }
		public void SendMessage(string methodName) { m_GameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { m_GameObject.SendMessage(methodName, value); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { m_GameObject.SendMessage(methodName, value, options); }
	}

	public class Behaviour : Component
	{
		internal bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value)
					return;
				m_Enabled = value;
				MonoBehaviour mb = this as MonoBehaviour;
				if ((object)mb != null && mb.awoken && m_GameObject.runsCallbacks)
				{
					if (value)
						EngineHost.Activate(mb);
					else if (mb.onEnabled)
					{
						mb.onEnabled = false;
						EngineHost.Call(mb, "OnDisable");
					}
				}
			}
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool isPrefab;
		bool m_Active = true;
		Transform m_Transform;

		/// <summary>
		/// Any string can be assigned as a tag in this stub, unlike Unity, which throws when a tag
		/// is set that has not been defined in the project's tag list.
		/// </summary>
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			isPrefab = EngineHost.creatingPrefab;
			EngineHost.objects.Add(this);
			bool rect = Array.IndexOf(components, typeof(RectTransform)) >= 0;
			Attach(rect ? new RectTransform() : new Transform());
			foreach (Type t in components)
				if (!typeof(Transform).IsAssignableFrom(t))
					AddComponent(t);
		}

		public Transform transform { get { return m_Transform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return m_Active; } }

		public bool activeInHierarchy
		{
			get { return m_Active && (m_Transform.parent == null || m_Transform.parent.gameObject.activeInHierarchy); }
		}

		internal bool runsCallbacks { get { return !isPrefab && !destroyed && activeInHierarchy; } }

		public void SetActive(bool value)
		{
			if (m_Active == value)
				return;
			bool was = activeInHierarchy;
			m_Active = value;
			if (!isPrefab && was != activeInHierarchy)
				EngineHost.ActivationChanged(this, !was);
		}

		public bool CompareTag(string tag) { return this.tag == tag; }

		internal void Attach(Component c)
		{
			c.m_GameObject = this;
			c.name = name;
			if (c is Transform)
			{
				Transform old = m_Transform;
				m_Transform = (Transform)c;
				if (old != null)
				{
					components.Remove(old);
					m_Transform.TakeOver(old);
				}
				components.Insert(0, c);
			}
			else
				components.Add(c);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type t in new Type[] { req.m_Type0, req.m_Type1 })
					if (t != null && GetComponent(t) == null)
						AddComponent(t);
			return AddInternal(type);
		}

		internal Component AddInternal(Type type)
		{
			if (typeof(Transform).IsAssignableFrom(type) && type.IsInstanceOfType(m_Transform))
				return m_Transform;
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if ((object)mb != null)
			{
				EngineHost.behaviours.Add(mb);
				if (runsCallbacks && !EngineHost.suppressActivation)
					EngineHost.Activate(mb);
			}
			return c;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (!c.destroyed && type.IsInstanceOfType(c))
					return c;
			return null;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (!c.destroyed && c is T)
					return (T)(object)c;
			return default(T);
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			Collect(list, false, true);
			return list.ToArray();
		}

		void Collect<T>(List<T> list, bool deep, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy)
				return;
			foreach (Component c in components)
				if (!c.destroyed && c is T)
					list.Add((T)(object)c);
			if (deep)
				foreach (Transform child in m_Transform.children)
					child.gameObject.Collect(list, true, includeInactive);
		}

		public T GetComponentInChildren<T>()
		{
			T[] all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			Collect(list, true, includeInactive);
			return list.ToArray();
		}

		/// <summary>
		/// This stub walks up the parents regardless of whether their game objects are active,
		/// unlike Unity, whose parameterless GetComponentInParent returns only components on active
		/// game objects.
		/// </summary>
		public T GetComponentInParent<T>()
		{
			for (Transform t = m_Transform; t != null; t = t.parent)
			{
				T c = t.gameObject.GetComponent<T>();
				if (c != null)
					return c;
			}
			return default(T);
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }

		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!runsCallbacks)
				return;
			bool received = false;
			foreach (Component c in components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if ((object)mb != null && !mb.destroyed && EngineHost.Call(mb, methodName, value, true))
					received = true;
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name)
		{
			string[] path = name.Trim('/').Split('/');
			foreach (GameObject go in EngineHost.objects)
			{
				if (go.destroyed || go.isPrefab || !go.activeInHierarchy)
					continue;
				Transform t = go.transform;
				int i = path.Length - 1;
				while (i >= 0 && t != null && t.name == path[i])
				{
					t = t.parent;
					i--;
				}
				if (i < 0 && (!name.StartsWith("/") || t == null))
					return go;
			}
			return null;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		internal Type m_Type0, m_Type1;

		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }

		public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
	}

	// Instantiate: copies a hierarchy, then the fields the engine serializes (public ones and private
	// ones marked [SerializeField]; the engine's own components all of their state), pointing references
	// into the copied hierarchy at the copies.
	static class Cloner
	{
		const int MaxDepth = 7;

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (!original)
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			bool suppressed = EngineHost.suppressActivation;
			EngineHost.suppressActivation = true;
			GameObject clone;
			try
			{
				clone = CopyTree(source, null, map);
				clone.name = source.name + "(Clone)";
				clone.transform.localPosition = position ?? source.transform.position;
				clone.transform.localRotation = rotation ?? source.transform.rotation;
				foreach (KeyValuePair<Object, Object> pair in map)
					if (pair.Key is Component && !(pair.Key is Transform))
						CopyFields(pair.Key, pair.Value, map);
			}
			finally
			{
				EngineHost.suppressActivation = suppressed;
			}
			if (!suppressed && clone.runsCallbacks)
				EngineHost.ActivationChanged(clone, true);
			return map[original];
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(source.name, source.transform is RectTransform ? new Type[] { typeof(RectTransform) } : new Type[0]);
			go.tag = source.tag;
			if (!source.activeSelf)
				go.SetActive(false);
			map[source] = go;
			go.transform.CopyLocal(source.transform);
			if (parent != null)
				go.transform.SetParent(parent, false);
			map[source.transform] = go.transform;
			foreach (Component c in source.components)
				if (!(c is Transform) && !c.destroyed)
					map[c] = go.AddInternal(c.GetType());
			foreach (Transform child in source.transform.children)
				CopyTree(child.gameObject, go.transform, map);
			return go;
		}

		static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			bool engineType = from.GetType().Assembly == typeof(Object).Assembly;
			if (from is Behaviour)
				((Behaviour)to).m_Enabled = ((Behaviour)from).m_Enabled;
			for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if ((engineType && !f.IsInitOnly) || IsSerialized(f))
						f.SetValue(to, Copy(f.GetValue(from), f.FieldType, map, 0, engineType));
		}

		static bool IsSerialized(FieldInfo f)
		{
			if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false))
				return false;
			if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false))
				return false;
			return IsSerializable(f.FieldType);
		}

		static bool IsSerializable(Type t)
		{
			if (t.IsArray)
				return t.GetArrayRank() == 1 && IsSerializableElement(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				return IsSerializableElement(t.GetGenericArguments()[0]);
			return IsSerializableElement(t);
		}

		static bool IsSerializableElement(Type t)
		{
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
				|| (t.IsValueType && t.Assembly == typeof(Object).Assembly)
				|| (t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !t.IsGenericType && t.Assembly != typeof(object).Assembly);
		}

		static object Copy(object value, Type type, Dictionary<Object, Object> map, int depth, bool engineType)
		{
			if (value == null)
				return null;
			Object o = value as Object;
			if ((object)o != null)
			{
				Object mapped;
				return map.TryGetValue(o, out mapped) ? mapped : o;
			}
			if (engineType || value is string || type.IsPrimitive || type.IsEnum)
				return value;
			if (depth > MaxDepth)
				return null;
			if (value is Array)
			{
				Array src = (Array)value;
				Array copy = Array.CreateInstance(type.GetElementType(), src.Length);
				for (int i = 0; i < src.Length; i++)
					copy.SetValue(Copy(src.GetValue(i), type.GetElementType(), map, depth + 1, false), i);
				return copy;
			}
			IList list = value as IList;
			if (list != null)
			{
				IList copy = (IList)Activator.CreateInstance(type);
				Type element = type.GetGenericArguments()[0];
				foreach (object item in list)
					copy.Add(Copy(item, element, map, depth + 1, false));
				return copy;
			}
			if (type.Assembly == typeof(Object).Assembly)
				return value;
			object result = Activator.CreateInstance(value.GetType(), true);
			for (Type t = value.GetType(); t != null && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (IsSerialized(f))
						f.SetValue(result, Copy(f.GetValue(value), f.FieldType, map, depth + 1, false));
			return result;
		}
	}
}

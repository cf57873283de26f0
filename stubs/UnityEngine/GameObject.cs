// Stand-in for the Unity engine: GameObject (components, activation, Find, SendMessage).
using System;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal bool m_activeSelf = true;
		internal bool m_placeholder;	// stands for a scene object or prefab we have no data for
		internal bool m_hostMade;	// made by the host (Player.CreatePlaceholder)
		internal bool m_asset;		// a prefab from Resources.Load: not in the scene
		internal bool m_instance;	// made by Instantiate: a prefab's instance in the scene
		Transform m_transform;

		public int layer;
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, false) { }
		internal GameObject(string name, bool asset)
		{
			this.name = name;
			m_asset = asset;
			m_transform = new Transform();
			m_transform.m_gameObject = this;
			m_components.Add(m_transform);
			if (!asset) Player.s_objects.Add(this);
		}

		public Transform transform { get { return m_transform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return m_activeSelf; } }
		public bool activeInHierarchy
		{
			get
			{
				if (m_asset || m_destroyed) return false;
				for (Transform t = m_transform; t != null; t = t.m_parent)
					if (!t.m_gameObject.m_activeSelf) return false;
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (m_activeSelf == value) return;
			bool was = activeInHierarchy;
			m_activeSelf = value;
			Player.ActiveChanged(this, was);
		}

		// The first component of the type; on a placeholder one is added when there is none.
		public Component GetComponent(Type type)
		{
			foreach (Component c in m_components)
				if (!c.m_destroyed && type.IsInstanceOfType(c)) return c;
			if (m_placeholder && !m_destroyed && typeof(Component).IsAssignableFrom(type) && Player.CanAdd(type))
				return Player.Add(this, type, -1);
			return null;
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in m_components)
				if (!c.m_destroyed && c is T) list.Add((T)(object)c);
			return list.ToArray();
		}

		// On a placeholder with none in its hierarchy, GetComponent adds one to the object itself.
		public T GetComponentInChildren<T>()
		{
			T[] all = GetComponentsInChildren<T>(false);
			if (all.Length > 0) return all[0];
			return m_placeholder && activeInHierarchy ? GetComponent<T>() : default(T);
		}

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			Collect(typeof(T), includeInactive, list);
			return list.ToArray();
		}
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
		{
			List<Component> list = new List<Component>();
			Collect(type, includeInactive, list);
			return list.ToArray();
		}

		// Depth first: this object's components, then each child's.
		internal void Collect<T>(Type type, bool includeInactive, List<T> list)
		{
			if (!includeInactive && !activeInHierarchy) return;
			foreach (Component c in m_components)
				if (!c.m_destroyed && type.IsInstanceOfType(c)) list.Add((T)(object)c);
			foreach (Transform child in m_transform.m_children.ToArray())
				child.m_gameObject.Collect(type, includeInactive, list);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			if (type == typeof(Transform) || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
				throw new ArgumentException("AddComponent: cannot add " + type);
			return Player.Add(this, type, m_hostMade ? 0 : -1);
		}

		// The active object with this name, or the one at this path from a root ("/Root/Child").
		public static GameObject Find(string name)
		{
			if (name.IndexOf('/') >= 0)
			{
				string path = name.TrimStart('/');
				int cut = path.IndexOf('/');
				string root = cut < 0 ? path : path.Substring(0, cut);
				foreach (GameObject go in Player.s_objects)
				{
					if (go.m_destroyed || go.m_transform.m_parent != null || go.name != root) continue;
					Transform t = cut < 0 ? go.m_transform : go.m_transform.Find(path.Substring(cut + 1));
					if (t != null && t.m_gameObject.activeInHierarchy) return t.m_gameObject;
				}
				return null;
			}
			foreach (GameObject go in Player.s_objects)
				if (!go.m_destroyed && go.name == name && go.activeInHierarchy) return go;
			return null;
		}

		// Calls the named method (any visibility, no parameter or one) on every MonoBehaviour of the object.
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!Player.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
	}
}

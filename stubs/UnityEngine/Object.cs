// Stand-in for the Unity engine: UnityEngine.Object (names, Unity's null rule for destroyed objects, Destroy, Instantiate, FindObjectOfType, FindObjectsOfType).
using System;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public class Object
	{
		internal bool m_destroyed;
		string m_name = "";

		public virtual string name { get { return m_name; } set { m_name = value ?? ""; } }

		internal static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_destroyed; }

		// Unity: a destroyed object compares equal to null and converts to false.
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object && this == (Object)o || o == null && m_destroyed; }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		// Removes the object at the end of the current frame (a GameObject with its children and components).
		public static void Destroy(Object obj)
		{
			if (!IsNull(obj)) Player.QueueDestroy(obj);
		}

		// A copy of the object; for a GameObject or Component its whole hierarchy, with references inside it remapped.
		public static Object Instantiate(Object original)
		{
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			return Player.Instantiate(original);
		}


		// The first live component of the given type on an active scene object.
		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in Player.s_objects)
			{
				if (go.m_destroyed || !go.activeInHierarchy) continue;
				foreach (Component c in go.m_components)
					if (!c.m_destroyed && type.IsInstanceOfType(c)) return c;
			}
			return null;
		}

		// Every live component of the given type on active scene objects.
		public static Object[] FindObjectsOfType(Type type)
		{
			System.Collections.Generic.List<Object> found = new System.Collections.Generic.List<Object>();
			foreach (GameObject go in Player.s_objects)
			{
				if (go.m_destroyed || !go.activeInHierarchy) continue;
				foreach (Component c in go.m_components)
					if (!c.m_destroyed && type.IsInstanceOfType(c)) found.Add(c);
			}
			return found.ToArray();
		}

		internal Object ShallowCopy()
		{
			Object o = (Object)MemberwiseClone();
			o.m_destroyed = false;
			return o;
		}
	}
}

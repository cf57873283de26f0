// Stand-in for the Unity engine: Resources (text assets from Resources/ beside the program; anything else a blank placeholder), TextAsset, AsyncOperation.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		internal byte[] m_bytes = new byte[0];
		public string text { get { return System.Text.Encoding.UTF8.GetString(m_bytes).TrimStart('\uFEFF'); } }
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get { return true; } }
	}

	public static class Resources
	{
		static readonly string[] s_exts = { "", ".csv", ".txt", ".bytes", ".json", ".xml" };
		internal static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

		// The same asset object for the same path and type, as Unity gives.
		public static Object Load(string path, Type systemTypeInstance)
		{
			string key = systemTypeInstance.FullName + "|" + path;
			Object o;
			if (s_cache.TryGetValue(key, out o) && !Object.IsNull(o)) return o;
			o = LoadNew(path, systemTypeInstance);
			s_cache[key] = o;
			return o;
		}

		static Object LoadNew(string path, Type type)
		{
			string leaf = path.Substring(path.LastIndexOf('/') + 1);
			if (type.IsAssignableFrom(typeof(TextAsset)))
			{
				string basePath = Path.Combine(AppContext.BaseDirectory, "Resources", path);
				foreach (string ext in s_exts)
					if (File.Exists(basePath + ext))
						return new TextAsset { name = leaf, m_bytes = File.ReadAllBytes(basePath + ext) };
				if (type == typeof(TextAsset)) return null;	// Unity answers null for a missing asset
			}
			// Unity gives null for a path with no asset. Here any other asked type, whether
			// Object, GameObject, a component or another concrete type, comes back as a new blank
			// placeholder even when nothing exists at the path.
			if (type == typeof(Object) || type == typeof(GameObject))
				return new GameObject(leaf, true) { m_placeholder = true };
			if (type.IsAbstract) return null;
			if (typeof(Component).IsAssignableFrom(type))
				return new GameObject(leaf, true) { m_placeholder = true }.GetComponent(type);
			Object placeholder = (Object)Activator.CreateInstance(type, true);
			placeholder.name = leaf;
			return placeholder;
		}

		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
	}
}

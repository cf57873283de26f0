// Stand-in for the Unity engine: the player loop (frames, script lifecycle, messages, animation, destroys, Instantiate, placeholders), driven by the host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine.StandIn
{
	// One animation clip of a placeholder model: its length in seconds, whether it loops, its events in time order.
	public sealed class Clip
	{
		public float Length;
		public bool Loop;
		public AnimationEvent[] Events = new AnimationEvent[0];
	}

	public static class Player
	{
		// ---- the host's API ----

		// A placeholder object for the scene: GetComponent adds what is asked for, and a component added to it
		// gets its empty Inspector fields (GameObject/Component) filled with placeholder children.
		public static GameObject CreatePlaceholder(string name)
		{
			return new GameObject(name) { m_placeholder = true, m_hostMade = true };
		}

		// The key (or KeyCode.Mouse0 + n for a mouse button) is down during the next frame only.
		public static void PressKey(KeyCode key) { Input.s_next.Add(key); }

		public static bool QuitRequested { get; internal set; }
		public static IList<string> OpenedUrls { get { return s_openedUrls; } }
		// Told each address Application.OpenURL opens, as it opens (the host prints it).
		public static Action<string> onOpenURL;
		// The platform sign-ins the game asked for (none is granted).
		public static int SignInsAsked { get; internal set; }
		// Exceptions thrown by scripts (Unity logs them and goes on).
		public static IList<Exception> Exceptions { get { return s_exceptions; } }
		public static int PendingDownloads { get { return s_downloads.Count; } }

		// The animation clips a placeholder model's Animator plays, by state name (the model's controller asset
		// is not here). The host gives them; Reset keeps them.
		public static readonly Dictionary<string, Clip> PlaceholderClips = new Dictionary<string, Clip>();

		// One frame: time step, input, callbacks due, Start, FixedUpdate, Update, coroutines, animators, LateUpdate,
		// end-of-frame coroutines, OnApplicationQuit after Quit, then the destroys.
		public static void RunFrame()
		{
			Time.NextFrame();
			Input.NextFrame();
			foreach (WWW w in s_downloads.ToArray())
				if (w.Poll()) s_downloads.Remove(w);
			Action[] later = s_later.ToArray();
			s_later.Clear();
			foreach (Action a in later)
			{
				try { a(); } catch (Exception e) { Report(e); }
			}

			MonoBehaviour[] all = s_updaters.ToArray();
			foreach (MonoBehaviour mb in all)
				if (Live(mb) && !mb.m_started) { mb.m_started = true; Call(mb, "Start", null, false); }

			float frameDelta = Time.s_delta;
			s_fixedTime += frameDelta;
			while (s_fixedTime >= FixedStep)
			{
				s_fixedTime -= FixedStep;
				Time.s_delta = FixedStep;
				foreach (MonoBehaviour mb in all)
					if (Live(mb) && mb.m_started) Call(mb, "FixedUpdate", null, false);
			}
			Time.s_delta = frameDelta;

			foreach (MonoBehaviour mb in all)
				if (Live(mb) && mb.m_started) Call(mb, "Update", null, false);
			Coroutines.Resume(false);
			foreach (Animator a in s_animators.ToArray())
				if (!a.m_destroyed && a.m_enabled && a.m_gameObject.activeInHierarchy) a.Tick(Time.deltaTime);
			foreach (MonoBehaviour mb in s_updaters.ToArray())
				if (Live(mb) && mb.m_started) Call(mb, "LateUpdate", null, false);
			s_inEndOfFrame = true;
			Coroutines.Resume(true);
			s_inEndOfFrame = false;

			if (QuitRequested && !s_quitSent)
			{
				s_quitSent = true;
				foreach (GameObject go in s_objects.ToArray())
					if (!go.m_destroyed) Send(go, "OnApplicationQuit", null);
			}
			ProcessDestroys();
		}

		// Empties the scene and the engine's static state (time, input, coroutines, downloads, loaded assets).
		public static void Reset()
		{
			foreach (GameObject go in s_objects)
			{
				go.m_destroyed = true;
				foreach (Component c in go.m_components) c.m_destroyed = true;
			}
			s_objects.Clear();
			s_updaters.Clear();
			s_animators.Clear();
			s_destroy.Clear();
			s_candidates.Clear();
			s_candidateCache.Clear();
			s_downloads.Clear();
			s_later.Clear();
			s_openedUrls.Clear();
			s_exceptions.Clear();
			Coroutines.s_running.Clear();
			Resources.s_cache.Clear();
			Input.s_down.Clear();
			Input.s_next.Clear();
			Time.Reset();
			Random.InitState(Random.DefaultSeed);
			QuitRequested = s_quitSent = false;
			SignInsAsked = 0;
			s_fixedTime = 0f;
		}

		// ---- inside the engine ----

		const float FixedStep = 0.02f;
		internal static readonly List<GameObject> s_objects = new List<GameObject>();
		internal static readonly List<WWW> s_downloads = new List<WWW>();
		internal static readonly List<Action> s_later = new List<Action>();
		internal static readonly List<string> s_openedUrls = new List<string>();
		internal static bool s_inEndOfFrame;
		static readonly List<Exception> s_exceptions = new List<Exception>();
		static readonly List<MonoBehaviour> s_updaters = new List<MonoBehaviour>();
		static readonly List<Animator> s_animators = new List<Animator>();
		static readonly List<Object> s_destroy = new List<Object>();
		static readonly List<Component> s_candidates = new List<Component>();
		static readonly Dictionary<Type, Component> s_candidateCache = new Dictionary<Type, Component>();
		static bool s_quitSent;
		static float s_fixedTime;

		static bool Live(MonoBehaviour mb)
		{
			return !mb.m_destroyed && mb.m_enabled && mb.m_awoken && mb.m_gameObject.activeInHierarchy;
		}

		internal static void Report(Exception e)
		{
			if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			s_exceptions.Add(e);
			Debug.LogException(e);
		}

		// ---- script methods, found by reflection (any visibility), cached per type ----

		static readonly Dictionary<Type, Dictionary<string, List<MethodInfo>>> s_methods = new Dictionary<Type, Dictionary<string, List<MethodInfo>>>();
		internal static readonly object NoReceiver = new object();

		static List<MethodInfo> Methods(Type type, string name)
		{
			Dictionary<string, List<MethodInfo>> byName;
			if (!s_methods.TryGetValue(type, out byName))
			{
				byName = new Dictionary<string, List<MethodInfo>>();
				for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					{
						if (m.IsGenericMethodDefinition || m.GetParameters().Length > 1) continue;
						List<MethodInfo> list;
						if (!byName.TryGetValue(m.Name, out list)) byName[m.Name] = list = new List<MethodInfo>();
						list.Add(m);
					}
				s_methods[type] = byName;
			}
			List<MethodInfo> found;
			return byName.TryGetValue(name, out found) ? found : null;
		}

		// Calls the named method: with a value the one-parameter form is preferred, without it the parameterless one.
		// A message method that returns IEnumerator is started as a coroutine unless the routine is asked for.
		internal static object Call(MonoBehaviour mb, string name, object value, bool returnRoutine)
		{
			List<MethodInfo> list = Methods(mb.GetType(), name);
			if (list == null) return NoReceiver;
			MethodInfo pick = null;
			foreach (MethodInfo m in list)
			{
				ParameterInfo[] ps = m.GetParameters();
				if (value != null && ps.Length == 1 && ps[0].ParameterType.IsInstanceOfType(value)) { pick = m; break; }
				if (value == null && ps.Length == 0) { pick = m; break; }
			}
			if (pick == null)
				foreach (MethodInfo m in list)
					if (m.GetParameters().Length == 0 || value == null) { pick = m; break; }
			if (pick == null)
			{
				Debug.LogError("Failed to call function " + name + " of class " + mb.GetType().Name);
				return null;
			}
			object[] args = null;
			ParameterInfo[] pars = pick.GetParameters();
			if (pars.Length == 1)
			{
				Type pt = pars[0].ParameterType;
				args = new object[] { value ?? (pt.IsValueType ? Activator.CreateInstance(pt) : null) };
			}
			object r;
			try { r = pick.Invoke(mb, args); }
			catch (Exception e) { Report(e); return null; }
			if (!returnRoutine && r is IEnumerator && !mb.m_destroyed && mb.m_gameObject.activeInHierarchy)
				Coroutines.Start(mb, (IEnumerator)r, null);
			return r;
		}

		internal static bool Send(GameObject go, string name, object value)
		{
			bool any = false;
			foreach (Component c in go.m_components.ToArray())
				if (c is MonoBehaviour && !c.m_destroyed && Call((MonoBehaviour)c, name, value, false) != NoReceiver) any = true;
			return any;
		}

		// ---- lifecycle ----

		static void Wake(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null || mb.m_destroyed || !mb.m_gameObject.activeInHierarchy) return;
			if (!mb.m_awoken) { mb.m_awoken = true; Call(mb, "Awake", null, false); }
			if (mb.m_enabled && !mb.m_enableCalled && !mb.m_destroyed && mb.m_gameObject.activeInHierarchy)
			{
				mb.m_enableCalled = true;
				Call(mb, "OnEnable", null, false);
			}
		}

		static void Sleep(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null) return;
			if (mb.m_enableCalled) { mb.m_enableCalled = false; Call(mb, "OnDisable", null, false); }
			Coroutines.Stop(mb, x => true);
		}

		static void WakeTree(GameObject go)
		{
			if (!go.activeInHierarchy) return;
			foreach (Component c in go.m_components.ToArray()) Wake(c);
			foreach (Transform t in go.transform.m_children.ToArray()) WakeTree(t.m_gameObject);
		}

		static void SleepTree(GameObject go)
		{
			foreach (Component c in go.m_components.ToArray()) Sleep(c);
			foreach (Transform t in go.transform.m_children.ToArray())
				if (t.m_gameObject.m_activeSelf) SleepTree(t.m_gameObject);
		}

		internal static void ActiveChanged(GameObject go, bool was)
		{
			bool now = go.activeInHierarchy;
			if (was == now) return;
			if (now) WakeTree(go);
			else SleepTree(go);
		}

		internal static void EnabledChanged(MonoBehaviour mb)
		{
			if (mb.m_enabled) Wake(mb);
			else if (mb.m_enableCalled) { mb.m_enableCalled = false; Call(mb, "OnDisable", null, false); }
		}

		internal static Clip FindClip(string state)
		{
			Clip clip;
			return state != null && PlaceholderClips.TryGetValue(state, out clip) ? clip : null;
		}

		// ---- components and placeholders ----

		internal static bool CanAdd(Type type)
		{
			return !type.IsAbstract && !type.IsInterface && !type.ContainsGenericParameters && type != typeof(Transform)
				&& type != typeof(Component) && type != typeof(Behaviour) && type != typeof(MonoBehaviour);
		}

		static Component Create(GameObject go, Type type, int rank, Component filledBy)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.m_gameObject = go;
			c.m_rank = rank;
			c.m_filledBy = filledBy;
			go.m_components.Add(c);
			if (rank == 0 || rank == 1) { s_candidates.Add(c); s_candidateCache.Clear(); }
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && (Methods(type, "Start") != null || Methods(type, "Update") != null
				|| Methods(type, "LateUpdate") != null || Methods(type, "FixedUpdate") != null))
				s_updaters.Add(mb);
			if (c is Animator) s_animators.Add((Animator)c);
			return c;
		}

		// Adds a component (rank 0: to a host-made object). On a placeholder its empty Inspector fields are filled
		// first; then Awake/OnEnable run (the new component first, then the placeholders made for it).
		internal static Component Add(GameObject go, Type type, int rank)
		{
			Component c = Create(go, type, rank, null);
			List<Component> made = new List<Component>();
			if (go.m_placeholder) Fill(c, made);
			Wake(c);
			foreach (Component m in made) Wake(m);
			return c;
		}

		static readonly Dictionary<Type, FieldInfo[]> s_inspectorFields = new Dictionary<Type, FieldInfo[]>();

		// Breadth first, so that an object's own fields all exist before its placeholders' fields are filled.
		static void Fill(Component root, List<Component> made)
		{
			Queue<Component> queue = new Queue<Component>();
			queue.Enqueue(root);
			while (queue.Count > 0)
			{
				Component c = queue.Dequeue();
				FieldInfo[] fields;
				if (!s_inspectorFields.TryGetValue(c.GetType(), out fields))
				{
					fields = Array.FindAll(c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public),
						f => !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false));
					s_inspectorFields[c.GetType()] = fields;
				}
				// Like a scene object read back, its serialized strings, arrays and lists are empty, never null.
				foreach (FieldInfo f in fields)
				{
					if (f.GetValue(c) != null) continue;
					Type t = f.FieldType;
					if (t == typeof(string)) f.SetValue(c, string.Empty);
					else if (t.IsArray && t.GetArrayRank() == 1) f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
					else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(t));
				}
				// Except on the host's own root objects, a GameObject or game script field stands for a prefab: an asset, not in the scene.
				// On a prefab's instance a game script field is a part of the prefab: its child, which wakes with it.
				bool prefab = c.m_rank > 0 || c.transform.m_parent != null;
				bool part = false;
				for (Transform t = c.transform; t != null && !part; t = t.m_parent) part = t.m_gameObject.m_instance;
				foreach (FieldInfo f in fields)
				{
					if (!IsRef(f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType)) continue;
					if (!f.FieldType.IsArray)
					{
						if (f.GetValue(c) == null) f.SetValue(c, Make(c, f.FieldType, f.Name, prefab, part, made, queue));
						continue;
					}
					// An array sized in the code gets its empty slots filled, as the Inspector would have them.
					Array items = (Array)f.GetValue(c);
					for (int i = 0; items != null && i < items.Length; ++i)
						if (items.GetValue(i) == null) items.SetValue(Make(c, f.FieldType.GetElementType(), f.Name + i, prefab, part, made, queue), i);
				}
			}
		}

		static bool IsRef(Type t) { return t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t); }

		static Object Make(Component c, Type ft, string name, bool prefab, bool part, List<Component> made, Queue<Component> queue)
		{
			if (ft == typeof(GameObject)) return prefab ? new GameObject(name, true) { m_placeholder = true } : Child(c, name);
			Object value = SceneInstance(ft);
			if (value != null) return value;
			if (ft == typeof(Transform)) return Child(c, name).transform;
			if (!CanAdd(ft) || OnChain(c, ft)) return null;
			GameObject holder = prefab && !part && ft.Assembly.GetName().Name == "Assembly-CSharp"
				? new GameObject(name, true) { m_placeholder = true } : Child(c, name);
			Component n = Create(holder, ft, c.m_rank >= 0 ? c.m_rank + 1 : -1, c);
			made.Add(n);
			queue.Enqueue(n);
			return n;
		}

		static GameObject Child(Component owner, string name)
		{
			GameObject go = new GameObject(name, owner.m_gameObject.m_asset) { m_placeholder = true };
			go.transform.SetParentRaw(owner.transform);
			return go;
		}

		static bool OnChain(Component c, Type type)
		{
			int depth = 0;
			for (Component x = c; x != null; x = x.m_filledBy)
				if (type.IsInstanceOfType(x) || ++depth > 8) return true;
			return false;
		}

		// The one live instance of exactly this type that the host added or that fills a field of one it added.
		static Component SceneInstance(Type type)
		{
			Component found;
			if (s_candidateCache.TryGetValue(type, out found) && (found == null || !found.m_destroyed)) return found;
			found = null;
			foreach (Component c in s_candidates)
			{
				if (c.m_destroyed || c.GetType() != type) continue;
				if (found != null) { found = null; break; }
				found = c;
			}
			s_candidateCache[type] = found;
			return found;
		}

		// ---- destroy ----

		internal static void QueueDestroy(Object o)
		{
			if (!s_destroy.Contains(o)) s_destroy.Add(o);
		}

		static void ProcessDestroys()
		{
			for (int guard = 0; s_destroy.Count > 0 && guard < 10; guard++)
			{
				Object[] list = s_destroy.ToArray();
				s_destroy.Clear();
				foreach (Object o in list) DestroyNow(o);
			}
			s_objects.RemoveAll(go => go.m_destroyed);
			s_updaters.RemoveAll(mb => mb.m_destroyed);
			s_animators.RemoveAll(a => a.m_destroyed);
		}

		static void DestroyNow(Object o)
		{
			if (o.m_destroyed) return;
			GameObject go = o as GameObject;
			Component c = o as Component;
			if (go != null)
			{
				if (go.activeInHierarchy) SleepTree(go);
				DestroyTree(go);
				go.transform.SetParentRaw(null);
			}
			else if (c is Transform) Debug.LogError("Can't destroy Transform component of '" + c.name + "'.");
			else if (c != null)
			{
				Sleep(c);
				DestroyComponent(c);
				c.m_gameObject.m_components.Remove(c);
			}
			else o.m_destroyed = true;
		}

		static void DestroyTree(GameObject go)
		{
			foreach (Transform t in go.transform.m_children.ToArray()) DestroyTree(t.m_gameObject);
			foreach (Component c in go.m_components.ToArray()) DestroyComponent(c);
			go.m_destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				Coroutines.Stop(mb, x => true);
				if (mb.m_awoken) Call(mb, "OnDestroy", null, false);
			}
			c.m_destroyed = true;
		}

		// ---- Instantiate: a deep copy; references into the copied hierarchy point at the copies ----

		internal static Object Instantiate(Object original)
		{
			GameObject srcGo = original as GameObject ?? (original is Component ? ((Component)original).m_gameObject : null);
			if (srcGo == null)
			{
				Object copy = original.ShallowCopy();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<Component> sources = new List<Component>();
			GameObject root = CopyObject(srcGo, null, map, sources);
			root.name = srcGo.name + "(Clone)";
			root.transform.localPosition = srcGo.transform.position;
			root.transform.localRotation = srcGo.transform.rotation;
			foreach (Component s in sources) CopyFields(s, (Component)map[s], map);
			WakeTree(root);
			return (Object)map[original];
		}

		static GameObject CopyObject(GameObject src, GameObject parent, Dictionary<object, object> map, List<Component> sources)
		{
			GameObject go = new GameObject(src.name) { m_activeSelf = src.m_activeSelf, layer = src.layer, tag = src.tag, m_placeholder = src.m_placeholder, m_instance = true };
			if (parent != null) go.transform.SetParentRaw(parent.transform);
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			map[src] = go;
			map[src.transform] = go.transform;
			foreach (Component c in src.m_components)
			{
				if (c is Transform || c.m_destroyed) continue;
				map[c] = Create(go, c.GetType(), -1, null);
				sources.Add(c);
			}
			foreach (Transform t in src.transform.m_children) CopyObject(t.m_gameObject, go, map, sources);
			return go;
		}

		static readonly Dictionary<Type, FieldInfo[]> s_copyFields = new Dictionary<Type, FieldInfo[]>();

		// The fields Instantiate copies, declared by the type itself. The game's scripts follow Unity's rule (public
		// or [SerializeField], not [NonSerialized]); the stand-ins' types copy all their state.
		static FieldInfo[] CopyFieldsOf(Type t)
		{
			FieldInfo[] fields;
			if (!s_copyFields.TryGetValue(t, out fields))
			{
				bool game = IsGame(t);
				fields = Array.FindAll(t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic),
					f => !game || (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false)
						&& (f.IsPublic || Array.Exists(f.GetCustomAttributes(false), a => a.GetType().Name == "SerializeField"))));
				s_copyFields[t] = fields;
			}
			return fields;
		}

		static bool IsGame(Type t) { return t.Assembly.GetName().Name == "Assembly-CSharp"; }

		static void CopyFields(object src, object dst, Dictionary<object, object> map)
		{
			for (Type t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in CopyFieldsOf(t))
				{
					bool keep;
					object v = CloneValue(f.GetValue(src), map, IsGame(t), 0, out keep);
					if (!keep) f.SetValue(dst, v);
				}
			if (src is Behaviour) ((Behaviour)dst).m_enabled = ((Behaviour)src).m_enabled;
		}

		static bool IsFramework(Type t) { return t.Assembly == typeof(object).Assembly || t.Assembly.GetName().Name.StartsWith("System"); }

		// What Unity serializes in a script: objects, strings, value types and [Serializable] classes of the game.
		static bool Serialized(Type t)
		{
			return typeof(Object).IsAssignableFrom(t) || t == typeof(string) || t.IsValueType
				|| !IsFramework(t) && t.IsDefined(typeof(SerializableAttribute), false);
		}

		// keep: leave the copy's own value (what Unity does for a value it does not serialize).
		static object CloneValue(object v, Dictionary<object, object> map, bool game, int depth, out bool keep)
		{
			keep = false;
			if (v == null) return null;
			object mapped;
			if (map.TryGetValue(v, out mapped)) return mapped;
			if (v is Object || v is string) return v;
			Type t = v.GetType();
			if (t.IsValueType) return v;
			Delegate d = v as Delegate;
			if (d != null)
			{
				if (game) { keep = true; return null; }
				if (d.Target != null && d.GetInvocationList().Length == 1 && map.TryGetValue(d.Target, out mapped))
					return Delegate.CreateDelegate(d.GetType(), mapped, d.Method);
				return v;
			}
			bool list = t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
			if (depth >= 7 || IsFramework(t) && !list && !t.IsArray
				|| game && (t.IsArray || list) && !Serialized(t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0]))
			{
				keep = game;
				return v;
			}
			bool k;
			if (t.IsArray)
			{
				Array a = (Array)v;
				if (a.Rank != 1) return a.Clone();
				Array na = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) na.SetValue(CloneValue(a.GetValue(i), map, game, depth + 1, out k), i);
				return na;
			}
			if (list)
			{
				IList nl = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)v) nl.Add(CloneValue(item, map, game, depth + 1, out k));
				return nl;
			}
			if (game && !Serialized(t)) { keep = true; return null; }
			object n = RuntimeHelpers.GetUninitializedObject(t);
			map[v] = n;
			for (Type x = t; x != null && x != typeof(object); x = x.BaseType)
				foreach (FieldInfo f in CopyFieldsOf(x))
					f.SetValue(n, CloneValue(f.GetValue(v), map, game, depth + 1, out k));
			return n;
		}
	}
}

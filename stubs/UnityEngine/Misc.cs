// Stand-in for the Unity engine: Application, Screen, QualitySettings, Debug, LayerMask, Social, and the plain components (Camera, Renderer, Animator, ...).
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.SocialPlatforms;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public static class Application
	{
		public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }
		// The user's data folder: GAME_DATA_DIR, else <LocalApplicationData>/GameStandIn.
		public static string persistentDataPath
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
				if (string.IsNullOrEmpty(dir))
					dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "GameStandIn");
				Directory.CreateDirectory(dir);
				return dir;
			}
		}
		public static int targetFrameRate = -1;
		// Records the address and hands it to the host (Player.onOpenURL); opens nothing.
		public static void OpenURL(string url)
		{
			Player.s_openedUrls.Add(url);
			if (Player.onOpenURL != null) Player.onOpenURL(url);
		}
		public static void Quit() { Player.QuitRequested = true; }
	}

	public static class Screen
	{
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
		public static int sleepTimeout = SleepTimeout.SystemSetting;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class QualitySettings
	{
		public static int vSyncCount = 1;
		static int s_level = 3;
		public static void SetQualityLevel(int index) { s_level = index; }
	}

	// Written to stderr only when the environment variable UNITY_LOG is set, so the screen shows what a player sees.
	public static class Debug
	{
		static readonly bool s_on = Environment.GetEnvironmentVariable("UNITY_LOG") != null;
		public static void Log(object message) { Write("", message); }
		public static void LogError(object message) { Write("Error: ", message); }
		public static void LogException(Exception e) { Write("Exception: ", e); }
		static void Write(string kind, object message) { if (s_on) Console.Error.WriteLine(kind + message); }
	}

	public struct LayerMask
	{
		static readonly Dictionary<string, int> s_layers = new Dictionary<string, int>
		{
			{ "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 }
		};
		// The built-in layers; a project layer gets the next free user layer (8..31) the first time it is named.
		public static int NameToLayer(string layerName)
		{
			int n;
			lock (s_layers)
			{
				if (!s_layers.TryGetValue(layerName, out n))
				{
					n = 8 + s_layers.Count - 5;
					if (n > 31) return -1;
					s_layers[layerName] = n;
				}
			}
			return n;
		}
	}

	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

	public static class Social
	{
		static readonly LocalUser s_user = new LocalUser();
		public static ILocalUser localUser { get { return s_user; } }
		public static void ShowAchievementsUI() { }
		public static void ShowLeaderboardUI() { }

		// No sign-in is ever granted: Authenticate answers false on the next frame.
		sealed class LocalUser : ILocalUser
		{
			public void Authenticate(Action<bool> callback) { Player.SignInsAsked++; Player.s_later.Add(() => callback(false)); }
			public string id { get { return ""; } }
			public string userName { get { return ""; } }
			public bool authenticated { get { return false; } }
		}
	}

	public class Camera : Behaviour
	{
		public Rect rect = new Rect(0f, 0f, 1f, 1f);
		public float orthographicSize = 1f;

		// The first enabled camera on an active object tagged "MainCamera".
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Player.s_objects)
					if (!go.m_destroyed && go.tag == "MainCamera" && go.activeInHierarchy)
						foreach (Component c in go.m_components)
							if (c is Camera && !c.m_destroyed && ((Camera)c).enabled) return (Camera)c;
				return null;
			}
		}

		// An orthographic camera: the screen point's place on the camera's view, at the camera's depth plus z.
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float w = Screen.width * rect.width, h = Screen.height * rect.height;
			float vx = (p.x - Screen.width * rect.x) / w * 2f - 1f, vy = (p.y - Screen.height * rect.y) / h * 2f - 1f;
			return transform.TransformPoint(new Vector3(vx * orthographicSize * w / h, vy * orthographicSize, p.z));
		}
	}

	public class Renderer : Component
	{
		Material m_material;
		public bool enabled = true;
		public int sortingOrder;
		public Material material
		{
			get { if (m_material == null) m_material = new Material(); return m_material; }
			set { m_material = value; }
		}
	}

	public class SpriteRenderer : Renderer { public Sprite sprite; }

	public class Material : Object
	{
		public Color color = Color.white;
		public Vector2 mainTextureOffset;
		public int renderQueue = 2000;
	}

	public class Sprite : Object { }
	public class Texture : Object { }
	public class Texture2D : Texture { }

	public class ParticleSystem : Component
	{
		// Plays nothing: there is no rendering.
		public void Play() { }
		public void Stop() { }
	}

	// Plays one state at a time (layer 0). A placeholder model has no controller asset: its states are the
	// clips the host gives (Player.PlaceholderClips), matched by name. After the scripts' Update and
	// coroutines the state's time moves on by deltaTime * speed, and each animation event whose time is
	// passed is sent to the object (SendMessage); a looping clip starts over, another one stays at its end.
	public class Animator : Behaviour
	{
		public float speed = 1f;
		internal string m_state;
		internal float m_time;
		internal bool m_started;	// the state's time 0 has been passed (its events at 0 have been sent)
		internal int m_plays;		// counts Play calls: an event that plays another state ends the tick

		public void Play(string stateName) { if (stateName != m_state) Play(stateName, 0, 0f); }
		public void Play(string stateName, int layer, float normalizedTime)
		{
			Clip clip = Player.FindClip(stateName);
			m_state = stateName;
			m_time = clip == null ? 0f : normalizedTime * clip.Length;
			m_started = false;
			m_plays++;
		}
		public void Play(int stateNameHash, int layer, float normalizedTime) { Play(stateNameHash.ToString(), layer, normalizedTime); }
		public void CrossFade(string stateName, float transitionDuration) { Play(stateName, 0, 0f); }

		internal void Tick(float delta)
		{
			Clip clip = Player.FindClip(m_state);
			if (clip == null || clip.Length <= 0f) return;
			int plays = m_plays;
			float to = m_time + delta * speed;
			while (true)
			{
				float from = m_time, end = Math.Min(to, clip.Length);
				bool first = !m_started;
				m_started = true;
				m_time = end;
				foreach (AnimationEvent e in clip.Events)
				{
					if ((e.time > from || (first && e.time == from)) && e.time <= end)
						gameObject.SendMessage(e.functionName, null, SendMessageOptions.DontRequireReceiver);
					if (m_destroyed || plays != m_plays || !gameObject.activeInHierarchy) return;
				}
				if (!clip.Loop || to < clip.Length) return;
				to -= clip.Length;
				m_time = 0f;
				m_started = false;
			}
		}
	}

	public class AnimationEvent
	{
		public float time;
		public string functionName = string.Empty;
	}

	public class AudioSource : Behaviour
	{
		public bool mute;
		public float volume = 1f;
	}

	public class Collider : Component { public bool enabled = true; }
	public class BoxCollider : Collider { }
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		void Authenticate(Action<bool> callback);
		string id { get; }
		string userName { get; }
		bool authenticated { get; }
	}
}

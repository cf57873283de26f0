// Stand-in for the Unity engine: Time (a fixed 1/30 s step per frame, scaled by timeScale, so runs repeat).
namespace UnityEngine
{
	public static class Time
	{
		internal const float Step = 1f / 30f;
		internal static int s_frame;
		internal static float s_delta;
		static double s_time;
		static float s_timeScale = 1f;

		public static float deltaTime { get { return s_delta; } }
		public static float time { get { return (float)s_time; } }
		public static float timeScale
		{
			get { return s_timeScale; }
			set { s_timeScale = value < 0f ? 0f : value; }
		}
		public static int frameCount { get { return s_frame; } }

		internal static void NextFrame()
		{
			s_frame++;
			s_delta = Step * s_timeScale;
			s_time += (double)s_timeScale / 30.0;
		}

		internal static void Reset()
		{
			s_frame = 0;
			s_time = 0.0;
			s_delta = 0f;
			s_timeScale = 1f;
		}
	}
}

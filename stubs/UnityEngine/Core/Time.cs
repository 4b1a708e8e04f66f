// Stand-in for part of the Unity engine: Time (frame time of fixed length, scaled by timeScale).
namespace UnityEngine
{
	public static class Time
	{
		internal static double timeD, unscaledD;
		internal static int frames;
		static float scale = 1f;

		public static float time { get { return (float)timeD; } }
		public static float deltaTime { get { return Engine.FrameLength * scale; } }
		public static float fixedDeltaTime { get { return Engine.FrameLength * scale; } }
		public static float unscaledDeltaTime { get { return Engine.FrameLength; } }
		public static float realtimeSinceStartup { get { return (float)unscaledD; } }
		public static float timeScale
		{
			get { return scale; }
			set { scale = value < 0f ? 0f : value; }
		}
		public static int frameCount { get { return frames; } }
	}
}

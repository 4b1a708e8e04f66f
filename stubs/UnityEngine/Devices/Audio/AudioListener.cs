// Stands in for UnityEngine.AudioListener: the global pause and volume of the sound device.
// While paused, no AudioSource advances.
namespace UnityEngine
{
	public class AudioListener : Behaviour
	{
		static float s_Volume = 1f;

		public static bool pause;

		public static float volume
		{
			get { return s_Volume; }
			set { s_Volume = Mathf.Clamp01(value); }
		}

		internal static void ResetState()
		{
			pause = false;
			s_Volume = 1f;
		}
	}
}

// Stands in for the engine's sound device: keeps every AudioSource and moves their playback on at
// the end of each frame.
using System.Collections.Generic;

namespace UnityEngine
{
	internal static class AudioDevice
	{
		static readonly List<AudioSource> s_Sources = new List<AudioSource>();

		internal static void Register(AudioSource source)
		{
			if (!s_Sources.Exists(s => ReferenceEquals(s, source)))
				s_Sources.Add(source);
		}

		internal static void Unregister(AudioSource source)
		{
			s_Sources.RemoveAll(s => ReferenceEquals(s, source));
		}

		internal static void Advance(float unscaledSeconds)
		{
			foreach (AudioSource source in s_Sources.ToArray())
			{
				if (source == null)
				{
					Unregister(source);
					continue;
				}
				source.Advance(unscaledSeconds);
			}
		}

		internal static void Reset()
		{
			s_Sources.Clear();
			AudioListener.ResetState();
		}
	}
}

// Stands in for UnityEngine.AudioSource: no sound is made, but playback runs in time. Play()
// plays the clip from the start (or resumes it when paused) until its length has passed, unless
// it loops; PlayOneShot plays a clip beside it without changing `clip`. Time passes by the real
// (unscaled) frame length times |pitch|, and not at all while AudioListener.pause is set. As in
// the engine, a source on an inactive object or disabled does not play, and one that becomes
// active with playOnAwake set and a clip starts playing.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool mute;
		public bool playOnAwake = true;

		// Every clip given to PlayOneShot while the source could play, in order (for hosts and tests).
		public List<AudioClip> OneShots = new List<AudioClip>();

		// Ends that fall within this much of a frame's end count as reached (float time drifts).
		const float Epsilon = 1e-5f;

		float m_Volume = 1f;
		float m_Pitch = 1f;
		bool m_Playing;
		bool m_Paused;
		float m_Time;
		List<float> m_OneShotsLeft = new List<float>();
		bool m_WasActive;

		public float volume
		{
			get { return m_Volume; }
			set { m_Volume = Mathf.Clamp01(value); }
		}

		public float pitch
		{
			get { return m_Pitch; }
			set { m_Pitch = Mathf.Clamp(value, -3f, 3f); }
		}

		// The play position in `clip`, in seconds.
		public float time
		{
			get { return m_Time; }
			set
			{
				float len = clip != null ? clip.length : 0f;
				m_Time = Mathf.Clamp(value, 0f, len);
			}
		}

		public bool isPlaying
		{
			get { return !m_Paused && (m_Playing || m_OneShotsLeft.Count > 0) && isActiveAndEnabled; }
		}

		public void Play()
		{
			if (clip == null || !isActiveAndEnabled)
				return;
			if (m_Paused && m_Playing)
			{
				m_Paused = false;
				return;
			}
			m_Paused = false;
			m_Playing = true;
			m_Time = 0f;
		}

		public void Stop()
		{
			m_Playing = false;
			m_Paused = false;
			m_Time = 0f;
			m_OneShotsLeft.Clear();
		}

		// Keeps the position; isPlaying is false until UnPause or Play.
		public void Pause()
		{
			if (m_Playing || m_OneShotsLeft.Count > 0)
				m_Paused = true;
		}

		public void UnPause()
		{
			m_Paused = false;
		}

		public void PlayOneShot(AudioClip clip)
		{
			PlayOneShot(clip, 1f);
		}

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			if (clip == null || !isActiveAndEnabled)
				return;
			OneShots.Add(clip);
			m_OneShotsLeft.Add(clip.length);
		}

		// Called at each frame's end with the unscaled frame length.
		internal void Advance(float seconds)
		{
			bool active = isActiveAndEnabled;
			if (active && !m_WasActive && playOnAwake && clip != null)
			{
				m_WasActive = true;
				Play();
			}
			else if (!active && m_WasActive)
			{
				Stop();
			}
			m_WasActive = active;
			if (!active || m_Paused || AudioListener.pause)
				return;

			float step = seconds * Mathf.Abs(m_Pitch);
			if (m_Playing)
			{
				float len = clip != null ? clip.length : 0f;
				m_Time += step;
				if (m_Time >= len - Epsilon)
				{
					if (loop && len > 0f)
					{
						m_Time = m_Time >= len ? m_Time % len : 0f;
					}
					else
					{
						m_Playing = false;
						m_Time = 0f;
					}
				}
			}
			for (int i = m_OneShotsLeft.Count - 1; i >= 0; i--)
			{
				m_OneShotsLeft[i] -= step;
				if (m_OneShotsLeft[i] <= Epsilon)
					m_OneShotsLeft.RemoveAt(i);
			}
		}

		// A new or cloned source starts silent with no one-shots of its own; it plays at once when
		// it should play on awake.
		internal override void OnStandInCreated()
		{
			m_Playing = false;
			m_Paused = false;
			m_Time = 0f;
			m_OneShotsLeft = new List<float>();
			OneShots = new List<AudioClip>();
			AudioDevice.Register(this);
			m_WasActive = isActiveAndEnabled;
			if (m_WasActive && playOnAwake && clip != null)
				Play();
		}

		internal override void OnStandInDestroyed()
		{
			AudioDevice.Unregister(this);
		}
	}
}

// Stands in for UnityEngine.Animation (the legacy animation component): nothing moves, but the
// states of its clips play in time. Each frame a playing state advances by the frame's scaled time
// times its speed; a Once/Clamp state stops and rewinds at the end of its clip, Loop, PingPong and
// ClampForever states keep playing (their normalized time goes past 1).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animation : Behaviour
	{
		// The default clip, played by Play() and, when playAutomatically is set, when the
		// component is created on an active object.
		public AnimationClip clip;
		public bool playAutomatically = true;
		public WrapMode wrapMode = WrapMode.Default;

		List<AnimationState> m_States = new List<AnimationState>();

		public AnimationState this[string name]
		{
			get { return Find(name); }
		}

		public bool isPlaying
		{
			get
			{
				foreach (AnimationState state in m_States)
				{
					if (state.enabled)
						return true;
				}
				return false;
			}
		}

		public bool IsPlaying(string name)
		{
			AnimationState state = Find(name);
			return state != null && state.enabled;
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			if (clip == null || newName == null)
				return;
			int index = m_States.FindIndex(s => s.name == newName);
			AnimationState state = new AnimationState(newName, clip);
			if (index >= 0)
				m_States[index] = state;
			else
				m_States.Add(state);
		}

		public void RemoveClip(string clipName)
		{
			m_States.RemoveAll(s => s.name == clipName);
		}

		public AnimationClip GetClip(string name)
		{
			AnimationState state = Find(name);
			return state != null ? state.clip : null;
		}

		public int GetClipCount()
		{
			return m_States.Count;
		}

		// Plays the default clip.
		public bool Play()
		{
			if (clip == null)
				return false;
			AnimationState state = m_States.Find(s => s.clip == clip);
			if (state == null)
			{
				AddClip(clip, clip.name);
				state = Find(clip.name);
			}
			return Play(state.name);
		}

		// Stops the other states; the named one starts from the beginning unless it is already
		// playing.
		public bool Play(string animation)
		{
			AnimationState state = Find(animation);
			if (state == null)
				return false;
			foreach (AnimationState other in m_States)
			{
				if (other != state)
				{
					other.enabled = false;
					other.time = 0f;
				}
			}
			if (!state.enabled)
			{
				state.time = state.speed < 0f ? state.length : 0f;
				state.enabled = true;
			}
			return true;
		}

		public void Stop()
		{
			foreach (AnimationState state in m_States)
			{
				state.enabled = false;
				state.time = 0f;
			}
		}

		public void Stop(string name)
		{
			AnimationState state = Find(name);
			if (state != null)
			{
				state.enabled = false;
				state.time = 0f;
			}
		}

		AnimationState Find(string name)
		{
			return m_States.Find(s => s.name == name);
		}

		WrapMode EffectiveWrap(AnimationState state)
		{
			if (state.wrapMode != WrapMode.Default)
				return state.wrapMode;
			if (state.clip != null && state.clip.wrapMode != WrapMode.Default)
				return state.clip.wrapMode;
			if (wrapMode != WrapMode.Default)
				return wrapMode;
			return WrapMode.Once;
		}

		internal void Advance(float deltaTime)
		{
			foreach (AnimationState state in m_States)
			{
				if (!state.enabled)
					continue;
				state.time += deltaTime * state.speed;
				WrapMode mode = EffectiveWrap(state);
				if (mode == WrapMode.Once)
				{
					float len = state.length;
					if ((state.speed >= 0f && state.time >= len - 1e-5f) || (state.speed < 0f && state.time <= 1e-5f))
					{
						state.enabled = false;
						state.time = 0f;
					}
				}
			}
		}

		// Each component keeps its own states: a clone gets copies, stopped, then plays its default
		// clip if it should.
		internal override void OnStandInCreated()
		{
			List<AnimationState> copies = new List<AnimationState>();
			foreach (AnimationState state in m_States)
				copies.Add(state.CopyStopped());
			m_States = copies;
			if (playAutomatically && clip != null && gameObject.activeInHierarchy)
				Play();
		}
	}
}

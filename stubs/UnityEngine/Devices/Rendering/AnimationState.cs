// Stands in for UnityEngine.AnimationState: the play state of one clip in an Animation.
namespace UnityEngine
{
	public sealed class AnimationState
	{
		readonly string m_Name;
		readonly AnimationClip m_Clip;

		public bool enabled;
		public float time;
		public float speed = 1f;
		public float weight = 1f;
		// Default follows the clip's wrap mode, then the Animation's.
		public WrapMode wrapMode = WrapMode.Default;

		internal AnimationState(string name, AnimationClip clip)
		{
			m_Name = name;
			m_Clip = clip;
		}

		public string name { get { return m_Name; } }
		public AnimationClip clip { get { return m_Clip; } }
		public float length { get { return m_Clip != null ? m_Clip.length : 0f; } }

		// The time as a fraction of the clip's length; it goes past 1 for clips that keep playing. A
		// clip of no length is always at its end.
		public float normalizedTime
		{
			get
			{
				float len = length;
				return len > 0f ? time / len : 1f;
			}
			set { time = value * length; }
		}

		internal AnimationState CopyStopped()
		{
			AnimationState copy = new AnimationState(m_Name, m_Clip);
			copy.speed = speed;
			copy.weight = weight;
			copy.wrapMode = wrapMode;
			return copy;
		}
	}
}

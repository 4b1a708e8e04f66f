// Stands in for UnityEngine.AnimationClip: a clip with a length and a wrap mode; it holds no
// curves. The host sets the length.
namespace UnityEngine
{
	public class AnimationClip : Object
	{
		public WrapMode wrapMode = WrapMode.Default;

		float m_Length;

		// In seconds.
		public float length
		{
			get { return m_Length; }
			set { m_Length = value < 0f ? 0f : value; }
		}
	}
}

// Stands in for UnityEngine.ParticleSystem: no particles are made; it keeps the settings and
// whether it is playing, paused or stopped. Like the engine's, it starts playing when it is
// created on an active object if playOnAwake is set.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public Color startColor = Color.white;
		public float emissionRate = 10f;
		public bool enableEmission = true;
		public bool playOnAwake = true;

		bool m_Playing;
		bool m_Paused;

		public bool isPlaying { get { return m_Playing && !m_Paused; } }
		public bool isPaused { get { return m_Playing && m_Paused; } }
		public bool isStopped { get { return !m_Playing; } }

		public void Play(bool withChildren = true)
		{
			foreach (ParticleSystem system in Affected(withChildren))
			{
				system.m_Playing = true;
				system.m_Paused = false;
			}
		}

		public void Stop(bool withChildren = true)
		{
			foreach (ParticleSystem system in Affected(withChildren))
			{
				system.m_Playing = false;
				system.m_Paused = false;
			}
		}

		public void Pause(bool withChildren = true)
		{
			foreach (ParticleSystem system in Affected(withChildren))
			{
				if (system.m_Playing)
					system.m_Paused = true;
			}
		}

		ParticleSystem[] Affected(bool withChildren)
		{
			if (!withChildren)
				return new[] { this };
			return GetComponentsInChildren<ParticleSystem>(true);
		}

		internal override void OnStandInCreated()
		{
			m_Playing = playOnAwake && gameObject.activeInHierarchy;
			m_Paused = false;
		}
	}
}

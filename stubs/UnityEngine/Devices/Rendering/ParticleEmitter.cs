// Stands in for UnityEngine.ParticleEmitter (the legacy particle system): no particles are made;
// it keeps whether it emits.
namespace UnityEngine
{
	public class ParticleEmitter : Behaviour
	{
		public bool emit = true;
	}
}

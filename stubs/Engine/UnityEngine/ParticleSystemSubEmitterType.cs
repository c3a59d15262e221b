// Stand-in for UnityEngine.ParticleSystemSubEmitterType: when a sub-emitter fires.
namespace UnityEngine
{
	public enum ParticleSystemSubEmitterType
	{
		Birth = 0,
		Death = 2
	}
}

// Stand-in for UnityEngine.ParticleSystemRenderer: keeps its values; nothing is drawn.
namespace UnityEngine
{
	public class ParticleSystemRenderer : Renderer
	{
	}
}

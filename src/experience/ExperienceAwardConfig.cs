using jalnemex.core;
using jalnemex.core.collections;
using jalnemex.strategy.entity;

namespace jalnemex.strategy.experience
{
	/// <summary>
	/// Experience awarded for destroying a building of EntityType, keyed by its level.
	/// </summary>
	public class ExperienceAwardConfig : IHaveID
	{
		public EntityType EntityType;
		public IReadOnlyDictionary<int, float> Experience;
		public int ID { get; set; }
	}
}

using System.Collections.Generic;
using jalnemex.strategy.entity;

namespace jalnemex.strategy.experience
{
	/// <summary>
	/// The player's experience and level, with the level table (level to the total experience
	/// required to reach it) and the experience awarded per destroyed entity type.
	/// </summary>
	public class ExperienceSetModel
	{
		public int Experience { get; set; }
		public int Level { get; set; }
		public int LevelMax { get; set; }
		public Dictionary<int, int> ExperienceDescriptions { get; set; }
		public Dictionary<EntityType, ExperienceAwardImmutableModel> ExperienceAwardDescriptions { get; set; }

		public bool IsMaxLevelReached()
		{
			return Level >= LevelMax;
		}

		/// <summary>
		/// Raises Level while Experience reaches the next level's total, up to LevelMax. It counts
		/// up from the current Level, so loaders set Level to 1 first.
		/// </summary>
		public void CalculatePlayerLevel()
		{
			while (!IsMaxLevelReached() && Experience >= ExperienceDescriptions[Level + 1])
			{
				Level++;
			}
		}

		public int GetCurrentLevelAccumulatedExperience()
		{
			return Experience - ExperienceDescriptions[Level];
		}

		/// <summary>
		/// The experience between this level and the next; 0 at the max level.
		/// </summary>
		public int GetRequiredExperienceForNextLevel()
		{
			return IsMaxLevelReached() ? 0 : ExperienceDescriptions[Level + 1] - ExperienceDescriptions[Level];
		}
	}
}

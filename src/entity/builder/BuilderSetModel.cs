/*
 * Holds the builder entity types, the types built or upgraded instantly, and builder descriptions
 * keyed by count.
 */
using System.Collections.Generic;

namespace jalnemex.strategy.entity.builder
{
    public class BuilderSetModel
    {
		public List<EntityType> EntityTypes;

		public List<EntityType> InstantBuildings;
		public List<EntityType> InstantUpgrades;

		public Dictionary<int, BuilderImmutableModel> BuilderDescriptions;

		/// <summary>
		/// Reads keys 0 to Count-1 and keeps the last key not above builderCount. Example: with
		/// keys 0 to 2, a count of 1 gives entry 1, a count of 9 gives entry 2, and a negative
		/// count gives null.
		/// </summary>
		public BuilderImmutableModel GetBuilderDescription(int builderCount)
		{
			BuilderImmutableModel builderDescription = null;
			for (int i = 0; i < BuilderDescriptions.Count; ++i)
			{
				if (i <= builderCount)
				{
					builderDescription = BuilderDescriptions[i];
				}
			}

			return builderDescription;
		}
    }
}

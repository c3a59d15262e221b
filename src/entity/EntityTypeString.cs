/*
 * Caches the string form of each EntityType so repeated lookups reuse one string, keyed through a
 * comparer that compares enum values directly and hashes each as its integer value.
 */
using System.Collections.Generic;

namespace jalnemex.strategy.entity
{
	public static class EntityTypeString
	{
		private static Dictionary<EntityType, string> cache = new Dictionary<EntityType, string>(EntityTypeEqualityComparer.Default);

		public static string Get(EntityType entityType)
		{
			string result;
			// The first call for a type builds and stores the string, and later calls return that
			// same instance.
			if (!cache.TryGetValue(entityType, out result))
			{
				result = entityType.ToString();
				cache[entityType] = result;
			}

			return result;
		}
	}

	public class EntityTypeEqualityComparer : IEqualityComparer<EntityType>
	{
		private static EntityTypeEqualityComparer _default;

		public static EntityTypeEqualityComparer Default
		{
			get { return _default ?? (_default = new EntityTypeEqualityComparer()); }
		}

		public bool Equals(EntityType x, EntityType y)
		{
			return x == y;
		}

		public int GetHashCode(EntityType obj)
		{
			return (int) obj;
		}
	}
}

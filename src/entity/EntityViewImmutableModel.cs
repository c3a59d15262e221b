using jalnemex.core;
using jalnemex.core.collections;
using System.Collections.Generic;

namespace jalnemex.strategy.entity
{
    /// <summary>
    /// Per-type view data. Prefab and sprite paths are keyed by level.
    /// </summary>
    public class EntityViewImmutableModel : ITypeable, IHaveID
	{
		public EntityType Type { get; set; }
		public int Size;
        /// <summary>
        /// The key is for level. Use 0 to get idle state, and -1 to get construction effect
        /// </summary>
        public jalnemex.core.collections.IReadOnlyDictionary<int, string> PrefabPath;
        public jalnemex.core.collections.IReadOnlyDictionary<int, string> SpritePath;
        public List<string> PrefabPaths { internal get; set; }

		#region Interface IHaveID

		public int ID { get; set; }
		#endregion
    }
}

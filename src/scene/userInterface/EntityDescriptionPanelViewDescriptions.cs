/*
 * Turns one row of a text table into a typed record. Column 0 is parsed to an EntityType by the
 * given EnumParser, and column 1 is kept as a prefab path with all spaces removed.
 */
using jalnemex.strategy.entity;

namespace jalnemex.strategy.scene.userInterface
{
    public class EntityDescriptionPanelViewDescriptions
    {
        public EntityType Type { get; private set; }
        public string DescriptionPrefabPath { get; private set; }
        
        
        /// <summary>
        /// 0:EntityType, 1:DescriptionPrefab
        /// </summary>
        private enum EntryColumns
        {
            Type,
            DescriptionPrefab
        }
        
        /// <summary>
        /// The entry array must hold at least two columns. A shorter array throws
        /// IndexOutOfRangeException when the prefab column is read.
        /// </summary>
        public EntityDescriptionPanelViewDescriptions(string[] entry, EnumParser parser)
        {
            Type = parser.GetEnumElementFromName<EntityType>(entry[(int) EntryColumns.Type]);
            DescriptionPrefabPath = entry[(int) EntryColumns.DescriptionPrefab].Replace(" ", string.Empty); // remove whitespace
        }
    }
}

/*
 * Describes one entity type for info views, built from a single CSV row. Column 0 is the type
 * name, column 1 the name, column 2 the description and column 3 the level count. One sprite path
 * per level follows from column 4 onward. For example, a row with LevelCount 3 reads sprite paths
 * from columns 4, 5 and 6. The row must have at least 4 + LevelCount columns, or the indexing
 * throws.
 */
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.laboratory;
using UnityEngine;

namespace jalnemex.strategy.scene.userInterface
{
    public class EntityInfoViewImmutableModel
    {
        /// <summary>
        /// Column positions in the CSV row. SpritePathsStart marks the first sprite path column.
        /// </summary>
        private enum EntryColumns
        {
            Type = 0,
            Name,
            Description,
            LevelCount,
            SpritePathsStart
        }

        public string NameText;
        public string DescriptionText;
        public int LevelCount;
        private System.Collections.Generic.List<string> SpritePaths;
        
        public EntityInfoViewImmutableModel(string[] entry, EnumParser parser)
        {
            Type = parser.GetEnumElementFromName<EntityType>(entry[(int)EntryColumns.Type]);
            NameText = entry[(int) EntryColumns.Name];
            DescriptionText = entry[(int) EntryColumns.Description];
            // int.Parse throws if the level count column is not a whole number.
            LevelCount = int.Parse(entry[(int) EntryColumns.LevelCount]);
            int offset = (int)EntryColumns.SpritePathsStart;
            SpritePaths = new System.Collections.Generic.List<string>();

            for (int i = 0; i < LevelCount; i++)
            {
                SpritePaths.Add(entry[offset + i]);
            }
        }

        public EntityType Type { get; private set; }

        public string GetSprite(int level)
        {
            var sprite = string.Empty;
            // Out-of-range levels are clamped. With LevelCount 3, level 5 reads index 2 and level
            // -1 reads index 0. A LevelCount of 0 clamps to -1, and the list lookup then throws.
            level = Mathf.Clamp(level, 0, LevelCount - 1);
            sprite = SpritePaths[level];

            return sprite;
        }

        internal string GetName(int level)
        {
            return NameText;
        }

        internal string GetDescription()
        {
            return DescriptionText;
        }
    }
}

/*
 * Parses one cached battle string into CachedBattleModel. It splits the string on '|' and stores
 * each column as the raw text for a fixed resource type, which BattleCacheService later returns by
 * type.
 */
using jalnemex.strategy.serialization;
using jalnemex.strategy.strings;
using UnityEngine;

namespace jalnemex.strategy.scene.battlesite
{
    public class CachedBattleModelDeserializer : IDeserializer<CachedBattleModel, string>
    {
        /// <summary>
        /// Column positions within a battle string. Each member's numeric value is the index into
        /// the split result, so reordering members changes which column feeds which resource type.
        /// </summary>
        private enum EntryColumns : int
        {
            BattleModel,
            CameraModel,
            EntityModels,
            EntityViewModels,
            EntityLootModels,
            EntityFactionModels,
            OffenceModels,
        }

        public CachedBattleModel Deserialize(string data)
        {
            CachedBattleModel instance = new CachedBattleModel();
            Deserialize(data, instance);
            return instance;
        }

        public void Deserialize(string data, CachedBattleModel instance)
        {
            data = data.Replace("\r\n", "\n");
            data = data.Replace("\r", "\n");

            // At least seven columns are needed, or the indexing below throws
            // IndexOutOfRangeException; columns after the seventh are ignored. For example,
            // "a|b|c|d|e|f|g" stores "a" as BattleModel and "g" as OffenceModels.
            var columns = data.Split('|');

            // Clearing first lets the same instance be reused for the next battle, since
            // Dictionary.Add throws on a key that is already present.
            instance.Data.Clear();
            instance.Data.Add(ResourceType.BattleModel, columns[(int)EntryColumns.BattleModel]);
            instance.Data.Add(ResourceType.Camera, columns[(int)EntryColumns.CameraModel]);
            instance.Data.Add(ResourceType.EntityModels, columns[(int)EntryColumns.EntityModels]);
            instance.Data.Add(ResourceType.EntityViewModels, columns[(int)EntryColumns.EntityViewModels]);
            instance.Data.Add(ResourceType.EntityLootModels, columns[(int)EntryColumns.EntityLootModels]);
            instance.Data.Add(ResourceType.EntityFactionModels, columns[(int)EntryColumns.EntityFactionModels]);
            instance.Data.Add(ResourceType.OffenceModels, columns[(int)EntryColumns.OffenceModels]);
        }
    }
}

/*
 * Turns one CSV row into an EntityMaxUpgradeImmutableModel. The entity type from column 0 goes to
 * the constructor, then the level count and one max-upgrade integer per level fill the model.
 */
using jalnemex.strategy.serialization;

namespace jalnemex.strategy.entity.upgrade
{
    public class EntityMaxUpgradeImmutableModelDeserializer : IDeserializer<EntityMaxUpgradeImmutableModel, string[]>
    {
        #region Private enums
        private enum EntryColumns
        {
            Type,
            LevelCount,
            /// <summary>
            /// This is the first per-level column, so a level count of 3 reads columns 2, 3 and 4.
            /// </summary>
            MaxUpgradeStart,
        }
        #endregion Private enums

        #region Injects
        [Inject]
        public EnumParser EnumParser { get; set; }

        #endregion

        #region Public functions
        public EntityMaxUpgradeImmutableModel Deserialize(string[] data)
        {
            EntityType type = EnumParser.GetEnumElementFromName<EntityType>(data[(int)EntryColumns.Type]);
            var instance = new EntityMaxUpgradeImmutableModel(type);
            Deserialize(data, instance);
            return instance;
        }

        public void Deserialize(string[] data, EntityMaxUpgradeImmutableModel instance)
        {
            instance.LevelCount = int.Parse(data[(int)EntryColumns.LevelCount]);
            int startValueIndex = (int)EntryColumns.MaxUpgradeStart;
            System.Collections.Generic.List<int> maxUpgrades = new System.Collections.Generic.List<int>();
            int value= 0;
            for (int i = 0; i < instance.LevelCount; i++)
            {
                value = int.Parse(data[startValueIndex + i]);
                maxUpgrades.Add(value);
            }
            // The list is built fully before it is assigned, so a parse failure leaves any earlier
            // MaxUpgrades on the instance unchanged.
            instance.MaxUpgrades = maxUpgrades;
        }
        #endregion // Public functions
    } // class EntityMaxUpgradeImmutableModelDeserializer
}

/*
 * Builds a construction config entry from JSON. The entity, dialog and currency types are read as
 * enum names, Price as an int and Time as a float. Writing back to JSON is not supported and
 * throws NotSupportedException.
 */
using System;
using Assets.Scripts.serialization.universal;
using jalnemex.strategy.currency;
using LitJson;

namespace jalnemex.strategy.entity.construction
{
    public class ConstructionConfigEntrySerializer : ISerializer<ConstructionConfigEntry>
    {
        public void Serialize(ConstructionConfigEntry value, JsonData jsonData)
        {
            throw new NotSupportedException();
        }

        public ConstructionConfigEntry Deserialize(JsonData jsonData)
        {
            var entry = new ConstructionConfigEntry
            {
                EntityType = jsonData.StringtoEnum<EntityType>("EntityType"),
                DialogType = jsonData.StringtoEnum<DialogType>("DialogType"),
                CurrencyType = jsonData.StringtoEnum<CurrencyType>("CurrencyType"),
                Price = jsonData.GetByKey("Price").TryInt(),
                Time = jsonData.GetByKey("Time").TryFloat()
            };

            return entry;
        }
    }
}

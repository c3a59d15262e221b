/*
 * Reads one stealth description from JSON: the entity type by name, plus Revealable as an integer
 * flag. Any value above zero means true, so 1 gives true while 0, -1 or unreadable text gives
 * false. Serialize throws.
 */
using Assets.Scripts.serialization.universal;
using LitJson;
using System;

namespace jalnemex.strategy.entity.stealth
{
    public class StealthModelSerializer : ISerializer<EntityStealthImmutableModel>
    {
        public void Serialize(EntityStealthImmutableModel value, JsonData jsonData)
        {
            throw new NotSupportedException();
        }

        public EntityStealthImmutableModel Deserialize(JsonData jsonData)
        {
            return new EntityStealthImmutableModel {
                Type = jsonData.StringtoEnum<EntityType>("EntityType"),
                Revealable = jsonData.GetByKey("Revealable").TryInt(0) > 0,
            };
        }
    }
}

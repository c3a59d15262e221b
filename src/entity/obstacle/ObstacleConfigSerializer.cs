/*
 * Reads an obstacle's removal settings from one JSON row: type, dialog type, removal currency,
 * price, refund and removal time in seconds. Serialize writes nothing, so this type only loads
 * config.
 */
using Assets.Scripts.serialization.universal;
using jalnemex.strategy.currency;
using LitJson;

namespace jalnemex.strategy.entity.obstacle
{
    public class ObstacleConfigSerializer : ISerializer<ObstacleImmutableModel>
    {
        public void Serialize(ObstacleImmutableModel value, JsonData jsonData)
        {
        }

        /// <summary>
        /// The keys must match the data headers exactly, including spaces. A missing price,
        /// refund or removal time reads as 0.
        /// </summary>
        public ObstacleImmutableModel Deserialize(JsonData jsonData)
        {
            // Each column becomes a field of the model, which the removal commands later fetch by
            // entity type.
            var result = new ObstacleImmutableModel
            {
                EntityType = jsonData.StringtoEnum<EntityType>("EntityType"),
                RemovalCurrencyType = jsonData.StringtoEnum<CurrencyType>("Removal currency"),
                DialogType = jsonData.StringtoEnum<DialogType>("DialogType"),
                RemovalPrice = jsonData.GetByKey("Removal price").TryInt(0),
                RefundedAmount = jsonData.GetByKey("Redunded amount").TryInt(0),
                RemovalTimeInSeconds = jsonData.GetByKey("Removal time").TryFloat(),
            };
            return result;        }
    }
}

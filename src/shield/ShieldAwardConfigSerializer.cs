using System;
using Assets.Scripts.serialization.universal;
using jalnemex.core;
using jalnemex.core.collections;
using LitJson;

namespace jalnemex.strategy.shield
{
    /// <summary>
    /// Shield award config serializer.
    /// </summary>
    public class ShieldAwardConfigSerializer : ISerializer<ShieldAwardImmutableModel>
    {
        /// <summary>
        /// Serialization is not supported.
        /// </summary>
        /// <param name="value">Value.</param>
        /// <param name="jsonData">Json data.</param>
        public void Serialize(ShieldAwardImmutableModel value, JsonData jsonData)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Deserialize the specified jsonData.
        /// </summary>
        /// <param name="jsonData">Json data.</param>
        public ShieldAwardImmutableModel Deserialize(JsonData jsonData)
        {            
            // Missing or bad numbers become 0, so such a row gives a zero-hour award.
            var model = new ShieldAwardImmutableModel
            {
                DestructionAmount = jsonData.GetByKey("Destruction Amount(0-1)").TryFloat(0),
                ArmyThreshold = jsonData.GetByKey("Army Threshold(0-1)").TryFloat(0),
                DurationInHours = jsonData.GetByKey("Duration(In hours)").TryFloat(0),
                ShieldType = jsonData.StringtoEnum<ShieldStateType>("ShieldType")
            };

            return model;
        }
    }
}

/*
 * Reads one VipLevelImmutableModel from a JSON row, taking Level and Points through TryInt and
 * leaving ID at 0. Serialize always throws NotSupportedException, so the conversion goes one way
 * only.
 */
using System;
using Assets.Scripts.serialization.universal;
using jalnemex.core;
using LitJson;

namespace jalnemex.strategy.vip
{
    /// <summary>
    /// Converts from Json structure to VipLevelImmutableModel
    /// </summary>
    public class VipLevelModelCsvSerializer : ISerializer<VipLevelImmutableModel>
    {
        /// <summary>
        /// Static, non-readonly key names, shared by all instances of this serializer.
        /// </summary>
        protected static string Level = "Level";
        protected static string Points = "Points";

        public void Serialize(VipLevelImmutableModel value, JsonData jsonData)
        {
            throw new NotSupportedException();
        }

        public VipLevelImmutableModel Deserialize(JsonData jsonData)
        {
            var result = new VipLevelImmutableModel
            {
                Level = jsonData.GetByKey(Level).TryInt(),
                Points = jsonData.GetByKey(Points).TryInt()
            };

            return result;
        }
    }
}

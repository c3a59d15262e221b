/*
 * Reads one JSON row into a TargetDescriptionData by copying the Target Name and
 * PreferredTargetType columns as strings, with no enum parsing. Serialize throws
 * NotSupportedException.
 */
namespace jalnemex.strategy.scene.userInterface
{
    using Assets.Scripts.serialization.universal;
    using LitJson;
    using UnityEngine;

    public class TargetDescriptionDataSerializer : ISerializer<TargetDescriptionData>
    {
        public const string TargetType = "PreferredTargetType";
        public const string TargetName = "Target Name";

        public void Serialize(TargetDescriptionData value, JsonData jsonData)
        {
            throw new System.NotSupportedException();
        }

        public TargetDescriptionData Deserialize(JsonData jsonData)
        {
            var targetName = (jsonData.GetByKey(TargetName)).ToString();
            // The type is kept as text, so any value in the column is accepted unchanged.
            var targetType = (jsonData.GetByKey(TargetType)).ToString();
            
            // ID is not set, so it stays 0.
            var targetDescriptionData = new TargetDescriptionData
            {
                TargetName = targetName,
                TargetType = targetType
            };

            return targetDescriptionData;
        }
    }
}

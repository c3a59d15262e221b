/*
 * Reads one alert configuration row from JSON. It takes the ID, the alert type and message type
 * parsed from their named columns, the text format key, and how many variables the format expects.
 * Column names can contain spaces, as in 'Text Format'. Writing is not supported.
 */
using jalnemex.strategy.localization;
using LitJson;

namespace jalnemex.strategy.alerts
{
    using System;
    using Assets.Scripts.serialization.universal;
    public class AlertConfigSerializer : ISerializer<AlertImmutableModel>
    {
        public void Serialize(AlertImmutableModel value, JsonData jsonData)
        {
            throw new NotSupportedException();
        }

        public AlertImmutableModel Deserialize(JsonData jsonData)
        {
            var result = new AlertImmutableModel()
            {
                ID = (int)jsonData.GetByKey("ID").TryInt(),
                Type = jsonData.StringtoEnum<AlertType>("AlertType"),
                MessageType = jsonData.StringtoEnum<AlertMessageType>("AlertMessageType"),
                TextFormat = jsonData.GetByKey("Text Format").TryString(),
                VariableCount = (jsonData.GetByKey("Variable Count").TryInt()),
            };

            return result;
        }
    }
}

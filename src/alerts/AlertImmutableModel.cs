/*
 * Configuration for one alert: its display type, message type, text format and expected variable
 * count.
 */
using jalnemex.core;
using jalnemex.core.collections;
using Newtonsoft.Json;
namespace jalnemex.strategy.alerts
{
    public class AlertImmutableModel : IHaveID
    {
        public int ID { get; set; }

        public AlertType Type;

        public AlertMessageType MessageType;

        public string TextFormat;

        public int VariableCount;
    }
}

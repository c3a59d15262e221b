/*
 * A record built by StatisticFormattingDataSerializer: a name, a value format string and a
 * DescriptionType.
 */
namespace jalnemex.strategy.scene.userInterface
{
    using jalnemex.core;

    public class StatisticFormattingData : IHaveID
    {
        public int ID { get; set; }
        public string StatisticName;
        public string StatisticValueFormat;
        public DescriptionType Type;
    }
}

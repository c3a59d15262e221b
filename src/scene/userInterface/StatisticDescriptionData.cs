/*
 * A record built by StatisticDescriptionDataSerializer that pairs an EntityStatisticType with a
 * text format and a sprite path.
 */
namespace jalnemex.strategy.scene.userInterface
{
    using jalnemex.core;
    
    public class StatisticDescriptionData : IHaveID
    {
        public int ID { get; set; }
        public EntityStatisticType EntityStatisticType;
        public string TextFormat;
        public string SpritePath;
    }
}

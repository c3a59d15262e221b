/*
 * A record of a target's name and type, both kept as plain strings.
 */
namespace jalnemex.strategy.scene.userInterface
{
    using jalnemex.core;

    public class TargetDescriptionData : IHaveID
    {
        public int ID { get; set; }
        public string TargetName;
        public string TargetType;
    }
}

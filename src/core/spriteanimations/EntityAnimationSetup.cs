using jalnemex.core;
using jalnemex.core.collections;

namespace core.spriteanimations
{
    /// <summary>
    /// The animated composition of one entity key (a unit type or a building prefab name): its parts
    /// keyed by host, in sheet order.
    /// </summary>
    public class EntityAnimationSetup : IHaveID
    {
        public int ID { get; set; }

        public string Key;

        public IReadOnlyDictionary<string, ObjectPart> Parts;
    }
}

/*
 * Stealth rule for one entity type, read from config by StealthModelSerializer: whether instances
 * of that type can be revealed.
 */
namespace jalnemex.strategy.entity.stealth
{
    public class EntityStealthImmutableModel : jalnemex.core.IHaveID
    {
        public EntityStealthImmutableModel()
        {
        }

        public EntityStealthImmutableModel(EntityType type)
        {
            Type = type;
        }

        public bool Revealable;
        public EntityType Type;
        public int ID { get; set; }
    }
}

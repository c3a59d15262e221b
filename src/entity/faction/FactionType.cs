/*
 * Faction of an entity, where None is 0 and Neutral, Attacker and Defender are 1 to 3.
 */
namespace jalnemex.strategy.entity.faction
{
    public enum FactionType
    {
        None = 0,
        Neutral,
        Attacker,
        Defender
    }
}

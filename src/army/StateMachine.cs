/*
 * Names four state-machine setups as string constants and lists unit kinds by whether they are
 * peaceful or aggressive and where they are.
 */
namespace jalnemex.strategy.army
{
    public static class StateMachine
    {
        public const string BUILDER = "BUILDER";
        public const string WANDERER_HOMEBASE = "WANDERER_HOMEBASE";
        public const string ARMY_CAMP_UNIT = "ARMY_CAMP_UNIT";
        public const string ATTACK = "ATTACK";
    }

    public enum UnitType
    {
        None,
        PeacefulAtHome,
        AgressiveAtHome,
        AgressiveAttack,
        PeacefulJustCreatedInHomeBase,
        PeacefulJustCreatedInBattlebase
    }
}

/*
 * Groups the string constants for state-machine state names and target names into two nested
 * static classes.
 */
namespace ai.army.statemachine
{
    /*
        holds cached definitions
    */
    public static class SmDef
    {
        /// <summary>
        /// Nineteen state names, and every value equals its constant name except LOOK_AT, whose
        /// value is LOOK_AT_TARGET, so the literal LOOK_AT does not match it.
        /// </summary>
        public static class States
        {
            /// <summary>
            /// These are const, so each value is compiled into every place that uses it, and a
            /// changed value reaches other assemblies only after they are rebuilt.
            /// </summary>
            public const string RANDOM_LOOK_ROTATION = "RANDOM_LOOK_ROTATION";
            public const string TARGET_SELECTED = "TARGET_SELECTED";
            public const string DIE = "DIE";
            public const string EXIT_STATEMACHINE = "EXIT_STATEMACHINE";
            public const string TARGET_STOP_ANIMATION = "TARGET_STOP_ANIMATION";
            public const string JUST_CREATED = "JUST_CREATED";
            public const string SEARCH_TARGET_TO_ATTACK = "SEARCH_TARGET_TO_ATTACK";
            public const string PATHFIND = "PATHFIND";
            public const string RANDOMIZE = "RANDOMIZE";
            public const string HIDING_OFF = "HIDING_OFF";
            public const string HIDING_ON = "HIDING_ON";
            /// <summary>
            /// ATTACK has the same string value as StateMachine.ATTACK in jalnemex.strategy.army,
            /// so the two compare equal.
            /// </summary>
            public const string ATTACK = "ATTACK";
            public const string DETONATE = "DETONATE";
            public const string TELEPORT = "TELEPORT";
            public const string INACTIVE = "INACTIVE";
            public const string NAVIGATING = "NAVIGATING";
            public const string PLAYING_ANIMATION = "PLAYING_ANIMATION";
            public const string TARGET_PLAY_ANIMATION = "TARGET_PLAY_ANIMATION";
            public const string LOOK_AT = "LOOK_AT_TARGET";
        }

        /// <summary>
        /// Eight target names, each with a value equal to its constant name.
        /// </summary>
        public static class Targets
        {
            public const string VILLAGER_TARGET_BUILDING = "VILLAGER_TARGET_BUILDING";
            public const string BATTLE_TARGET = "BATTLE_TARGET";
            public const string CONTRACT_BUILDING = "CONTRACT_BUILDING";
            public const string HOME_BUILDING_ENTRANCE = "HOME_BUILDING_ENTRANCE";
            public const string RANDOM_VILLAGER_BUILDING_ENTRANCE = "RANDOM_VILLAGER_BUILDING_ENTRANCE";
            public const string RANDOM_WITHIN_HOME = "RANDOM_WITHIN_HOME";
            public const string RANDOM_BUILDER_WP = "RANDOM_BUILDER_WP";
            public const string HOME = "HOME";
        }
    }
}

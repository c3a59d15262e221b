/*
 * Holds fourteen achievement id strings as constants: four headquarters levels, three warrior
 * tiers, three mp warrior tiers, and two each for gold and water.
 */
using UnityEngine;

namespace jalnemex.core.native.android
{
    public static class GPAchievements
    {
        /// <summary>
        /// The trailing numbers count the constants from 1 to 14 in order, and because each is
        /// const, its string is compiled into the code that reads it.
        /// </summary>
        public const string achievement_hq3 = "ACHIEVEMENT_ID_HQ3"; //1
        public const string achievement_hq5 = "ACHIEVEMENT_ID_HQ5"; //2
        public const string achievement_hq7 = "ACHIEVEMENT_ID_HQ7"; //3
        public const string achievement_hq10 = "ACHIEVEMENT_ID_HQ10"; //4
        public const string achievement_warrior_1 = "ACHIEVEMENT_ID_WARRIOR_1"; //5
        public const string achievement_warrior_5 = "ACHIEVEMENT_ID_WARRIOR_5"; //6
        public const string achievement_warrior_10 = "ACHIEVEMENT_ID_WARRIOR_10"; //7
        public const string achievement_mp_warrior_1 = "ACHIEVEMENT_ID_MP_WARRIOR_1"; //8
        public const string achievement_mp_warrior_5 = "ACHIEVEMENT_ID_MP_WARRIOR_5"; //9
        public const string achievement_mp_warrior_10 = "ACHIEVEMENT_ID_MP_WARRIOR_10"; //10
        public const string achievement_gold_1 = "ACHIEVEMENT_ID_GOLD_1"; //11
        public const string achievement_gold_2 = "ACHIEVEMENT_ID_GOLD_2"; //12
        public const string achievement_water_1 = "ACHIEVEMENT_ID_WATER_1"; //13
        public const string achievement_water_2 = "ACHIEVEMENT_ID_WATER_2"; //14

    }
}

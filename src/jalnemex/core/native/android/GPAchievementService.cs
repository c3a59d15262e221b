using System.Collections.Generic;
using jalnemex.strategy.currency;
using UnityEngine;

namespace jalnemex.core.native.android
{
    /// <summary>
    /// Turns the player's counts into the Play Games achievements of GPAchievements they reach:
    /// headquarters levels 3, 5, 7 and 10, one, five and ten battle wins (single-player and
    /// multiplayer apart), and one and two million of gold or water collected. A reached achievement
    /// is unlocked once; Play Games itself, a device service, is not part of the game.
    /// </summary>
    public class GPAchievementService
    {
        private const int CollectedTier1 = 1000000;
        private const int CollectedTier2 = 2000000;

        /// <summary>
        /// The achievement IDs unlocked so far.
        /// </summary>
        public readonly HashSet<string> UnlockedAchievements = new HashSet<string>();

        public void HeadquarterLevelChanged(int level)
        {
            UnlockIfReached(level, 3, GPAchievements.achievement_hq3);
            UnlockIfReached(level, 5, GPAchievements.achievement_hq5);
            UnlockIfReached(level, 7, GPAchievements.achievement_hq7);
            UnlockIfReached(level, 10, GPAchievements.achievement_hq10);
        }

        public void BattleVictoryCountChanged(int victoryCount, bool singlePlayer)
        {
            UnlockIfReached(victoryCount, 1, singlePlayer ? GPAchievements.achievement_warrior_1 : GPAchievements.achievement_mp_warrior_1);
            UnlockIfReached(victoryCount, 5, singlePlayer ? GPAchievements.achievement_warrior_5 : GPAchievements.achievement_mp_warrior_5);
            UnlockIfReached(victoryCount, 10, singlePlayer ? GPAchievements.achievement_warrior_10 : GPAchievements.achievement_mp_warrior_10);
        }

        /// <summary>
        /// Only gold and water have collection achievements.
        /// </summary>
        public void CurrencyCollectionCountChanged(int totalCollected, CurrencyType currencyType)
        {
            switch (currencyType)
            {
                case CurrencyType.Gold:
                    UnlockIfReached(totalCollected, CollectedTier1, GPAchievements.achievement_gold_1);
                    UnlockIfReached(totalCollected, CollectedTier2, GPAchievements.achievement_gold_2);
                    break;
                case CurrencyType.Water:
                    UnlockIfReached(totalCollected, CollectedTier1, GPAchievements.achievement_water_1);
                    UnlockIfReached(totalCollected, CollectedTier2, GPAchievements.achievement_water_2);
                    break;
            }
        }

        private void UnlockIfReached(int count, int required, string achievementID)
        {
            if (count >= required && UnlockedAchievements.Add(achievementID))
            {
                Debug.Log("Achievement unlocked: " + achievementID);
            }
        }
    }
}

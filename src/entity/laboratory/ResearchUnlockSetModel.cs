/*
 * Holds the two unlock tables that InitializeResearchUnlockSetModelCommand fills. Both
 * dictionaries stay null until that command runs.
 */
using System.Collections.Generic;
using jalnemex.strategy.http;
using UnityEngine;

namespace jalnemex.strategy.entity.laboratory
{
    public class ResearchUnlockSetModel
    {
        public Dictionary<EntityType, ArmyResearchUnlockImmutableModel> ArmyMaxLevelDescriptions;
        public Dictionary<ResearchType, ResearchUnlockImmutableModel> MaxLevelDescriptions;

        /// <summary>
        /// Returns null for a type with no row. If the dictionary has not been loaded yet,
        /// ContainsKey is called on null and throws NullReferenceException.
        /// </summary>
        public ArmyResearchUnlockImmutableModel GetArmyMaxLevelDescription(EntityType entityType)
        {
            return ArmyMaxLevelDescriptions.ContainsKey(entityType) ? ArmyMaxLevelDescriptions[entityType] : null;
        }

        /// <summary>
        /// Maps every army type to the troop cap at the given laboratory level, where a level
        /// outside a type's table gives 0. If the table has not been loaded yet, it logs an error
        /// and returns an empty map instead of throwing.
        /// </summary>
        public Dictionary<EntityType, int> GetArmyMaxLevels(int level)
        {
            var dictionary = new Dictionary<EntityType, int>();

            if (ArmyMaxLevelDescriptions != null)
            {
                foreach (var keyValuePair in this.ArmyMaxLevelDescriptions)
                {
                    dictionary.Add(keyValuePair.Key, keyValuePair.Value.GetMaxAvailableLevel(level));
                }
            }
            else
            {
                Debug.LogError("ArmyMaxLevelDescriptions == null");
            }

            return dictionary;
        }
    }

}

/*
 * Answers stealth questions from two sources: per-type descriptions fetched from GameConfigs, and
 * the per-instance visibility map in EntityStealthSetModel. A type counts as stealth only if a
 * description exists for it. An instance with no entry in the map counts as visible. SetVisible
 * only changes instances already in the map and never adds new ones.
 */
using System.Collections.Generic;

namespace jalnemex.strategy.entity.stealth
{
    public class EntityStealthService
    {
        [Inject]
        public EntityService EntityService { get; set; }

        [Inject]
        public jalnemex.core.persistance.GameConfigs GameConfigs { get; set; }

        [Inject]
        public EntityStealthSetModel EntityStealthSetModel { get; set; }

        internal bool IsStealthType(EntityType entityType)
        {
            return GetDescription(entityType) != null;
        }

        internal bool IsRevealable(EntityType entityType)
        {
            EntityStealthImmutableModel description = GetDescription(entityType);
            // Types with no description count as revealable, so a non-stealth type returns true.
            return (description == null || description.Revealable);
        }

        internal bool IsRevealable(int entityID)
        {
            // The instance ID is resolved to its type through EntityService, and the type rule
            // decides.
            EntityType entityType = EntityService.GetType(entityID);
            return IsRevealable(entityType);
        }

        internal bool IsVisible(int entityID)
        {
            if (EntityStealthSetModel.InstanceVisibility.ContainsKey(entityID))
            {
                return EntityStealthSetModel.InstanceVisibility[entityID];
            }
            else
            {
                // Instances not tracked in the map are treated as visible.
                return true;
            }
        }

        public bool HasInstance(int entityID)
        {
            return EntityStealthSetModel.InstanceVisibility.ContainsKey(entityID);
        }

        public void SetVisible(int entityID, bool state)
        {
            if (EntityStealthSetModel.InstanceVisibility.ContainsKey(entityID))
            {
                EntityStealthSetModel.InstanceVisibility[entityID] = state;
            }
        }

        public EntityStealthImmutableModel GetDescription(EntityType entityType)
        {
            return GameConfigs.Get<EntityStealthImmutableModel,EntityType>(entityType);
        }

        public List<int> GetInstanceIDs()
        {
            // Returns a new list, so callers can write to InstanceVisibility while looping over it
            // without breaking enumeration.
            return new List<int>(EntityStealthSetModel.InstanceVisibility.Keys);
        }
    }
}

/*
 * Resolves which rubble sprites to show for an entity. The entity's type and level pick a rubble
 * type from the per-type rubble models, and that rubble type's view model supplies a randomly
 * chosen pair of opaque and alpha sprite paths. Both lookup tables are injected dictionaries. A
 * missing entity, model, level or rubble type yields an empty RubbleSpritePaths instead of
 * failing.
 */
using System.Collections.Generic;

namespace jalnemex.strategy.entity.rubble
{
    public class EntityRubbleService
    {
        public EntityRubbleService() { }
        #region Injects

        [Inject] public EntityService EntityService { get; set; }
        [Inject] public Dictionary<EntityType, EntityRubbleImmutableModel> EntityRubbleImmutableModels { get; set; }
        [Inject] public Dictionary<EntityRubbleType, EntityRubbleViewImmutableModel> EntityRubbleViewImmutableModels { get; set; }

        #endregion // Injects

        /// <summary>
        /// An entity ID with no instance gets a newly constructed RubbleSpritePaths with no paths
        /// assigned.
        /// </summary>
        public RubbleSpritePaths GetRubbleSpritePath(int entityID)
        {
            return EntityService.HasInstance(entityID)
                ? GetRubbleSpritePath(EntityService.GetType(entityID), EntityService.GetLevel(entityID))
                : new RubbleSpritePaths();
        }

        public RubbleSpritePaths GetRubbleSpritePath(EntityType entityType, int level)
        {
            EntityRubbleType rubbleType = GetRubbleType(entityType, level);
            RubbleSpritePaths rubbleSpritePaths = GetRubbleTypeSpritePath(rubbleType);
            return rubbleSpritePaths;
        }

        /// <summary>
        /// The level indexes EntityRubbleTypes directly: with three entries, levels 0 to 2 map to
        /// rubble types, and level 3 or -1 gives None.
        /// </summary>
        public EntityRubbleType GetRubbleType(EntityType entityType, int level)
        {
            EntityRubbleType rubbleType = EntityRubbleType.None;
            if (entityType != EntityType.None)
            {
                EntityRubbleImmutableModel rubbleModel = GetDescription(entityType);
                if (rubbleModel != null)
                {
                    if (level >= 0 && level < rubbleModel.EntityRubbleTypes.Count)
                    {
                        rubbleType = rubbleModel.EntityRubbleTypes[level];
                    }
                }
            }
            return rubbleType;
        }

        public RubbleSpritePaths GetRubbleTypeSpritePath(EntityRubbleType rubbleType)
        {
            RubbleSpritePaths rubbleSpritePaths;
            rubbleSpritePaths = new RubbleSpritePaths();
            if (rubbleType != EntityRubbleType.None)
            {

                EntityRubbleViewImmutableModel rubbleViewModel = GetViewDescription(rubbleType);
                if (rubbleViewModel != null)
                {
                    // One index picks both paths, so the opaque and alpha lists must be parallel.
                    // Range with int bounds excludes the upper bound, so a list of 4 yields an
                    // index from 0 to 3.
                    int randomIndex = UnityEngine.Random.Range(0, rubbleViewModel.RubbleOpaqueSpritePaths.Count);
                    rubbleSpritePaths = new RubbleSpritePaths()
                    {
                        Opaque = rubbleViewModel.RubbleOpaqueSpritePaths[randomIndex],
                        Alpha = rubbleViewModel.RubbleAlphaSpritePaths[randomIndex]
                    };
                }
            }
            return rubbleSpritePaths;
        }


        /// <summary>
        /// Returns null for unknown types, which the callers above treat as no rubble.
        /// </summary>
        public EntityRubbleImmutableModel GetDescription(EntityType entityType)
        {
            return EntityRubbleImmutableModels.ContainsKey(entityType) ? EntityRubbleImmutableModels[entityType] : null;
        }

        public EntityRubbleViewImmutableModel GetViewDescription(EntityRubbleType rubbleType)
        {
            return EntityRubbleViewImmutableModels.ContainsKey(rubbleType) ? EntityRubbleViewImmutableModels[rubbleType] : null;
        }

    }
}

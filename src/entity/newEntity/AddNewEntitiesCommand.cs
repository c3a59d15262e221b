/*
 * Records which entity types become available when a headquarters reaches its current level. For
 * each type with a non-zero count at that level, it flags the type as new when the cumulative
 * count up to the previous level is zero. It adds these entries to NewEntityModel, announces the
 * new total and requests a save. It returns early, without changing anything, when the ID is
 * unknown or the entity is not the Headquarters.
 */
using System;
using System.Collections.Generic;
using jalnemex.strategy.entity.count;
using strange.extensions.command.impl;

namespace jalnemex.strategy.entity.newEntity
{
    public class AddNewEntitiesCommand : Command
	{
		#region Injections

        [Inject]
        public EntitySetModel EntitySetModel { get; set; }

        [Inject]
		public EntityCountSetModel EntityCountSetModel { get; set; }

		[Inject]
		public NewEntityModel NewEntityModel { get; set; }

		[Inject]
		public NewEntitiesUpdatedSignal NewEntitiesUpdatedSignal { get; set; }

        [Inject]
        public SaveNewEntityModelSignal SaveNewEntityModelSignal { get; set; }


        [Inject]
        public int EntityID { get; set; }


        #endregion Injections

        public override void Execute()
        {
            var headquarters = this.EntitySetModel.GetEntityModelByID(this.EntityID);

            if (headquarters == null)
                return;

            if (headquarters.Type != EntityType.Headquarters)
                return;

            // These are the types with a non-zero count at this headquarters level. Comparing them
            // with the cumulative counts through the level below separates first unlocks from
            // types that only got more copies.
            var currentLevelCounts = this.EntityCountSetModel.GetNonZeroEntityCounts(headquarters.Level);
            var previousLevelCounts = this.EntityCountSetModel.GetCumulativeEntityCounts(headquarters.Level - 1);

            var entityCountDescriptions = new Dictionary<EntityType, NewEntityMutableModel>();

            foreach(var pair in currentLevelCounts)
            {
                var show = false;
                // This lookup expects the cumulative counts to hold an entry for every type in
                // currentLevelCounts. For example, a type with 0 copies allowed through level 2
                // and 1 copy at level 3 shows as new, and a type that already had 1 copy does not.
                if (previousLevelCounts[pair.Key] == 0)
                {
                    show = true;
                }

                var entityCountDescription = new NewEntityMutableModel(pair.Key, pair.Value, show);

                entityCountDescriptions.Add(pair.Key, entityCountDescription);
            }

            // All entries are added in one batch before the total is read, so the dispatched total
            // already includes them.
            NewEntityModel.AddItems(entityCountDescriptions);
                    
            NewEntitiesUpdatedSignal.Dispatch(NewEntityModel.Total);

			SaveNewEntityModelSignal.Dispatch();
        }
	}
}

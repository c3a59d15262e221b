/*
 * Clears the injected entity type from the new-entity model, then announces the reduced total and
 * requests that the model be saved.
 */
using jalnemex.strategy.currency;
using jalnemex.strategy.currency.controller;
using strange.extensions.command.impl;
using UnityEngine;

namespace jalnemex.strategy.entity.newEntity
{
    public class RemoveNewEntityCommand : Command
    {
        #region Injeted

        [Inject]
        public NewEntityModel NewEntityModel { get; set; }

        [Inject]
        public NewEntitiesUpdatedSignal NewEntitiesUpdatedSignal { get; set; }

        [Inject]
        public SaveNewEntityModelSignal SaveNewEntityModelSignal { get; set; }

        [Inject]
        public EntityType EntityType { get; set; }

        #endregion

        public override void Execute()
        {
            
            // When the type has no entry, nothing changes and neither signal fires, so no save is
            // requested.
            if (NewEntityModel.NewEntities.ContainsKey(EntityType))
            {
                NewEntityModel.RemoveItem(EntityType);
                NewEntitiesUpdatedSignal.Dispatch(NewEntityModel.Total);
                SaveNewEntityModelSignal.Dispatch();
            }
        }
    }
}

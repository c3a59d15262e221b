/*
 * Finishes placing the selected entity in the default-layout editor: it ends purchasing,
 * re-enables selection, applies the dragged view position, deselects, confirms the purchase and
 * flushes the buffered edits of EntitySetModel. With no selected entity it logs an error and
 * changes nothing.
 */
using jalnemex.core;
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.controller;
using jalnemex.strategy.scene.camera;
using jalnemex.strategy.scene.homesite;
using jalnemex.strategy.scene.map;
using jalnemex.strategy.scene.site;
using jalnemex.strategy.strings;
using strange.extensions.command.impl;

namespace jalnemex.strategy.scene.editDefaultLayout
{
    public class ConfirmDefaultEntityPlacementCommand : Command
    {
        #region Injections
        [Inject]
        public PurchaseModel PurchaseModel { get; set; }

		[Inject]
		public EntitySetModel EntitySetModel { get; set; }

		[Inject]
		public EntityService EntityService { get; set; }

		[Inject]
		public ApplySelectedEntityViewRepositionSignal ApplyEntityViewRepositionSignal { get; set; }

		[Inject]
		public DeselectSelectedEntitySignal DeselectSelectedEntitySignal { get; set; }

		[Inject]
		public EntityPurchaseConfirmedSignal EntityPurchaseConfirmedSignal { get; set; }

		[Inject]
		public FlushModelBufferSignal FlushModelBufferSignal { get; set; }
        #endregion

        #region Command Implementation
        public override void Execute()
        {
			UnityEngine.Debug.LogError ("ConfirmDefaultEntityPlacementCommand");
            EntityMutableModel entityModel = EntityService.GetSelectedInstance();

            if (entityModel != null)
            {
                // Read before any signal fires, so the confirmation below still names this entity
                // after deselection.
                var entityId = entityModel.ID;

                // Leaving purchase mode and re-enabling selection and deselection return the
                // editor to normal editing.
                PurchaseModel.Purchasing = false;

                EntitySetModel.EntitySelectionEnabled = true;

                EntitySetModel.EntityDeselectionEnabled = true;

                // Applied before deselecting, since a listener that needs a selection, as
                // EditDefaultLayoutApplyEntityViewRepositionCommand does, would otherwise find
                // none.
                ApplyEntityViewRepositionSignal.Dispatch();

                DeselectSelectedEntitySignal.Dispatch();

				EntityPurchaseConfirmedSignal.Dispatch(entityId);

                //Flush All the changes done in Edit Mode.
                FlushModelBufferSignal.Dispatch(EntitySetModel);
            }
            else{
				UnityEngine.Debug.LogError ("ConfirmDefaultEntityPlacementCommand :: entityModel :: null ");
			}
        }
        #endregion
    }
}

/*
 * Drives the reposition view for the selected entity. When the site starts, it hands the view the
 * sorting-order and map services. When an entity is selected, it swaps the carpet sprite if the
 * footprint size differs from the view's, then moves the canvas to the entity's stored
 * coordinates. When the entity is dragged, it re-places the canvas at the reported position with
 * its placeable flag. Deselection and removal share one handler, which hides the canvas only once
 * nothing is selected. Every listener added in OnRegister is removed in OnRemove, so a new signal
 * must be paired in both.
 */
using strange.extensions.context.api;
using strange.extensions.injector.api;
using strange.extensions.mediation.impl;
using UnityEngine;
using jalnemex.strategy.services;
using jalnemex.strategy.entity;
using jalnemex.strategy.scene.camera;
using strange.extensions.signal.impl;
using jalnemex.strategy.scene.map;
using jalnemex.strategy.scene.site;

namespace jalnemex.strategy.scene.editDefaultLayout
{
    public class EditDefaultLayoutEntityRepositionMediator : Mediator
    {
        #region dependencies

        [Inject]
        public jalnemex.strategy.scene.homesite.EntityRepositionView View { get; set; }
        [Inject]
        public EntitySetModel EntitySetModel { get; set; }
        [Inject]
        public EntityService EntityService { get; set; }
        [Inject]
        public jalnemex.strategy.scene.site.SiteStartedSignal SiteStartedSignal { get; set; }
        [Inject]
        public EntityRemovedSignal EntityRemovedSignal { get; set; }
        [Inject]
        public EntitySelectedSignal EntitySelectedSignal { get; set; }
        [Inject]
        public jalnemex.strategy.scene.homesite.EntityDeselectedSignal EntityDeselectedSignal { get; set; }
        [Inject]
        public EntityViewRepositionedSignal EntityViewRepositionedSignal { get; set; }
        [Inject]
        public AtlasHelper AtlasHelper { get; set; }    
        [Inject]
        public SortingOrderService SortingOrderService { get; set; }    
        [Inject]
        public MapService MapService { get; set; }
        [Inject]
        public jalnemex.core.persistance.GameConfigs GameConfigs { get; set; }
        #endregion

        #region methods

        //1. Register signals! fixed concept
        public override void OnRegister()
        {
            //1. Register signals: model updated signal (so we can find all the dependencies)

            //Home site start
            SiteStartedSignal.AddListener(HandleHomeSiteStartedSignal);
            
            //Selections and deselections
            EntitySelectedSignal.AddListener(HandleEntitySelectedSignal);
            EntityDeselectedSignal.AddListener(HandleEntityDeselectedSignal);
            EntityViewRepositionedSignal.AddListener(HandleEntityViewRepositionedSignal);

            // Removal reuses the deselection handler, so deleting an entity hides the canvas by
            // the same rule as a deselect.
            EntityRemovedSignal.AddListener(HandleEntityDeselectedSignal);
        }

        //9. fixed concept
        public override void OnRemove()
        {
            //9. Remove signals.
            SiteStartedSignal.RemoveListener(HandleHomeSiteStartedSignal);
            EntitySelectedSignal.RemoveListener(HandleEntitySelectedSignal);
            EntityDeselectedSignal.RemoveListener(HandleEntityDeselectedSignal);
            EntityViewRepositionedSignal.RemoveListener(HandleEntityViewRepositionedSignal);
            EntityRemovedSignal.RemoveListener(HandleEntityDeselectedSignal);
        }

        //2.1. Handle model update.
        #region model update handlers

        private void HandleHomeSiteStartedSignal()
        {
            // The services are passed here rather than injected into the view, so the view has
            // them only after the site-started signal fires.
            View.SetServices(SortingOrderService,MapService);
        }

        #endregion

        //2.2. Handle button pressed.
        #region tap on buttons handlers

        private void HandleEntitySelectedSignal(int entityID)
        {
            EntityMutableModel entity = EntitySetModel.GetEntityModelByID(entityID);
            int size = (EntityService.GetEntityViewDescriptionByType(entity.Type)).Size;

            // The carpet is reloaded only when the size changes. For example, selecting two size-3
            // entities in a row keeps the first sprite, while going from size 3 to size 2 looks up
            // the size-2 carpet.
            if (View.Size != size)
            {
                // Carpet configs are looked up with the footprint size as their int key.
                jalnemex.strategy.repositionCarpets.CarpetConfig config = GameConfigs.Get<jalnemex.strategy.repositionCarpets.CarpetConfig, int>(size, null);
                View.ChangeCarpetImage(AtlasHelper.GetSprite(config.Path), size);
            }

            if (EntitySetModel.GetEntityModelByID(entityID) != null)
                View.RepositionCanvas(EntitySetModel.GetEntityViewCoordinates(entityID), size, true, false);

            View.ShowMoveArrows();
        }

        private void HandleEntityDeselectedSignal(int entityID)
        {
            // This checks the service's selection state rather than the passed ID, so while
            // another entity is still selected the canvas stays visible.
            if(!EntityService.IsAnySelected())
                View.HideCanvas();
        }

        void HandleEntityViewRepositionedSignal(int entityID, Vector2 position, bool isPlaceable)
        {
            EntityMutableModel entity = EntitySetModel.GetEntityModelByID(entityID);
            int size = (EntityService.GetEntityViewDescriptionByType(entity.Type)).Size;
            // This uses the dragged position and the drag's placeable flag instead of the stored
            // coordinates. It passes true as the last argument, where selection passes false.
            View.RepositionCanvas(position, size, isPlaceable, true);
        }


        #endregion

        #endregion
    }
}

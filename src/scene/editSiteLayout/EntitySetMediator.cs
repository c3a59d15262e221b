/*
 * Ties the layout-editing entity set view to site and entity signals. On site start it hands the
 * view its services, builds all entity views through the base class, and dispatches the
 * initialized signal. When the entity set model is reloaded, it clears the view first and then
 * repeats the build and dispatch. Level changes rerun the base Upgrade helper, and add, remove,
 * select, deselect and reposition signals go straight to the view. Every listener added in
 * OnRegister is removed in OnRemove.
 */
using jalnemex.strategy.entity;
using jalnemex.strategy.scene.homesite;
using jalnemex.strategy.scene.battlesite;
using jalnemex.strategy.scene.map;
using jalnemex.strategy.scene.site;
using jalnemex.strategy.services;
using UnityEngine;

namespace jalnemex.strategy.scene.editSiteLayout
{
    public class EntitySetMediator : BaseEntitySetMediator
    {
        [Inject] public EditLayoutEntitySetView View { get; set; }
        /// <summary>
        /// Exposes the injected view to BaseEntitySetMediator so its SetViewDatas, SetViewData,
        /// Upgrade and UpdatePositon helpers act on it.
        /// </summary>
        protected override EntitySetView EntitySetView => View;
        [Inject] public MapService MapService { get; set; }
        [Inject] public SortingOrderService SortingOrderService { get; set; }
        
        [Inject] public SiteStartedSignal SiteStartedSignal {get; set;}
        [Inject] public EntitySetModelLoadedSignal EntitySetModelLoadedSignal { get; set; }
        [Inject] public EntityDeselectedSignal EntityDeselectedSignal {get; set;}
        [Inject] public EntitySelectedSignal EntitySelectedSignal {get; set;}
        [Inject] public EntityViewRepositionedSignal EntityRepositionedSignal {get; set;}
        [Inject] public EntityViewAddedSignal EntityViewAddedSignal {get; set;}
        [Inject] public EntityViewRemovedSignal EntityViewRemovedSignal {get; set;}
        [Inject] public EntityLevelChangedSignal EntityLevelChangedSignal { get; set; }
        [Inject] public EntitySetViewInitializedSignal EntitySetViewInitializedSignal { get; set; }

        public override void OnRegister()
        {
            SiteStartedSignal.AddListener(HandleSiteStartedSignal);
            EntitySetModelLoadedSignal.AddListener(HandleEntitySetModelLoadedSignal);
            EntitySelectedSignal.AddListener(HandleEntitySelectedSignal);
            EntityDeselectedSignal.AddListener(HandleEntityDeselectedSignal);
            EntityRepositionedSignal.AddListener(HandleEntityRepositionedSignal);
            EntityViewAddedSignal.AddListener(HandleEntityAddedSignal);
            EntityViewRemovedSignal.AddListener(HandleEntityRemovedSignal);
            EntityLevelChangedSignal.AddListener(HandleEntityLevelChangedSignal);
        }

        public override void OnRemove()
        {
            SiteStartedSignal.RemoveListener(HandleSiteStartedSignal);
            EntitySetModelLoadedSignal.RemoveListener(HandleEntitySetModelLoadedSignal);
            EntitySelectedSignal.RemoveListener(HandleEntitySelectedSignal);
            EntityDeselectedSignal.RemoveListener(HandleEntityDeselectedSignal);
            EntityRepositionedSignal.RemoveListener(HandleEntityRepositionedSignal);
            EntityViewAddedSignal.RemoveListener(HandleEntityAddedSignal);
            EntityViewRemovedSignal.RemoveListener(HandleEntityRemovedSignal);
            EntityLevelChangedSignal.RemoveListener(HandleEntityLevelChangedSignal);
        }

        private void HandleSiteStartedSignal()
        {
            // Services are set before the views are built, and the initialized signal follows only
            // once every view exists.
            View.SetServices(SortingOrderService, MapService);
            SetViewDatas();

            EntitySetViewInitializedSignal.Dispatch();
        }

        private void HandleEntitySetModelLoadedSignal()
        {
            // Clearing first keeps the rebuilt views from being added on top of those from the
            // previous model.
            View.Clear();
            SetViewDatas();

            EntitySetViewInitializedSignal.Dispatch();
        }

        private void HandleEntityLevelChangedSignal(int entityID)
        {
            // Any level change, up or down, refreshes the view through Upgrade.
            Upgrade(entityID);
        }

        private void HandleEntityAddedSignal(int entityID)
        {
            // Unlike the default-layout mediator, adding a view here dispatches no follow-up
            // signal.
            SetViewData(entityID);
        }

        private void HandleEntityRemovedSignal(int entityID)
        {
            View.RemoveEntity(entityID);
        }

        private void HandleEntitySelectedSignal(int entityID)
        {
            View.SelectEntity(entityID);
        }

        private void HandleEntityDeselectedSignal(int entityID)
        {
            // The position is refreshed from the one-argument UpdatePositon before the selection
            // is dropped.
            UpdatePositon(entityID);
            View.DeselectEntity(entityID);
        }

        private void HandleEntityRepositionedSignal(int entityID, Vector2 position, bool isPlaceable)
        {
            // The isPlaceable flag is ignored; only the new position is applied.
            UpdatePositon(entityID, position);
        }
    }
}

/*
 * Shows and places the entity placement canvas when a map entity is selected, and hides it on a
 * menu refresh or when the last selection is cleared. It extends the shared placement-canvas
 * mediator and gives the base class this scene's view before base registration runs.
 */
using jalnemex.strategy.entity;
using strange.extensions.context.api;
using strange.extensions.injector.api;
using strange.extensions.mediation.impl;
using UnityEngine;
using jalnemex.strategy.scene.map;

namespace jalnemex.strategy.scene.editDefaultLayout
{

    public class EntityPlacementCanvasMediator : PlacementCanvasMediator
    {
        #region dependencies

        [Inject]
        public jalnemex.strategy.scene.site.EntityPlacementCanvasView View { get; set; }
        [Inject]
        public jalnemex.strategy.scene.homesite.EntityDeselectedSignal EntityDeselectedSignal { get; set; }
        #endregion

        #region methods

        //1. Register signals! fixed concept
        public override void OnRegister()
        {
            // The base mediator has its own View property. It is set before base.OnRegister so the
            // base works on this same canvas view.
            base.View = View;//this -> was added to show -hide canvas view
            base.OnRegister();
            //1. Register signals: model updated signal (so we can find all the dependencies)
            MapEntitySelectedSignal.AddListener(HandleEntityAddedSignal);
            EntityDeselectedSignal.AddListener(HandleEntityDeselectedSignal);
        }

        //9. fixed concept
        public override void OnRemove()
        {
            //9. Remove signals.
            MapEntitySelectedSignal.RemoveListener(HandleEntityAddedSignal);
            EntityDeselectedSignal.RemoveListener(HandleEntityDeselectedSignal);
            base.OnRemove();
        }

        //2.1. Handle model update.
        #region model update handlers
        private void HandleEntityAddedSignal(int entityID)
        {
            View.ShowCanvas();            
            // The position comes from the service's currently selected entity, not from the
            // entityID argument.
            View.RepositionCanvas(EntityService.GetSelectedEntityViewCoordinates(), true);
        }
        /// <summary>
        /// This overrides the base handler so that any menu refresh hides this canvas, whatever the
        /// entity ID.
        /// </summary>
        protected override void HandleRefreshEntityMenuSignal(int entityID)
        {
            Debug.LogError("HandleRefreshEntityMenuSignal :: ");
            View.HideCanvas();
        }
        private void HandleEntityDeselectedSignal(int entityID)
        {
            if (!EntityService.IsAnySelected())
                View.HideCanvas();
        }


        #endregion
        #endregion
    }
}

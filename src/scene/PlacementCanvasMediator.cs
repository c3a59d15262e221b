/*
 * Keeps a placement canvas, which carries confirm and cancel buttons, over the entity being placed
 * or selected, and turns its button clicks into purchase signals. OnRegister subscribes to the
 * site, selection, removal, refresh and reposition signals and to the view's click events.
 * OnRemove undoes each of those subscriptions. Site start gives the view the map matrix and tile
 * size before Initialize. Selection and reposition signals move the canvas, while removal and
 * refresh signals hide it depending on selection and purchase state.
 */
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.builder;
using jalnemex.strategy.scene.homesite;
using jalnemex.strategy.scene.map;
using jalnemex.strategy.scene.userInterface;
using jalnemex.strategy.services;
using jalnemex.strategy.scene.site;
using UnityEngine;

namespace jalnemex.strategy.scene
{
    public class PlacementCanvasMediator : UIMediator
    {
        /// <summary>
        /// Not marked [Inject], so it must already be set when OnRegister runs, because OnRegister
        /// subscribes to its button events.
        /// </summary>
        public EntityPlacementCanvasView View { get; set; }

        [Inject] public MapModel              Model                        { get; set; }
        [Inject] public EntitySetModel        EntitySetModel                        { get; set; }
        [Inject] public PurchaseModel         PurchaseModel                         { get; set; }
        [Inject] public EntityService         EntityService                         { get; set; }
        [Inject] public SiteStartedSignal      SiteStartedSignal                      { get; set; }
        [Inject] public EntitySelectedSignal            MapEntitySelectedSignal        { get; set; }
        [Inject] public EntityRemovedSignal    EntityRemovedSignal    { get; set; }
        [Inject] public RefreshEntityMenuSignal    RefreshEntityMenuSignal    { get; set; }
        [Inject] public EntityViewRepositionedSignal MapEntityRepositionedSignal { get; set; }
        [Inject] public ConfirmSelectedEntityPurchaseSignal ConfirmSelectedEntityPurchaseSignal { get; set; }
        [Inject] public CancelEntityPurchaseSignal     CancelEntityPurchaseSignal     { get; set; }
        [Inject] public Selection              Selection              { get; set; }
        
        public override void OnRegister()
        {
            SiteStartedSignal.AddListener(HandleHomeSiteStartedSignal);
            
            MapEntitySelectedSignal.AddListener(HandleMapEntitySelectedSignal);
            EntityRemovedSignal.AddListener(HandleEntityRemovedSignal);
            RefreshEntityMenuSignal.AddListener(HandleRefreshEntityMenuSignal);
            MapEntityRepositionedSignal.AddListener(HandleMapEntityRepositionedSignal);

            // These C# event subscriptions are paired with the removals in OnRemove; without them,
            // clicks would keep reaching this mediator after it is removed.
            View.ConfirmButtonClicked += OnConfirmButtonClicked;
            View.CancelButtonClicked += OnCancelButtonClicked;
            base.OnRegister();
        }

        public override void OnRemove()
        {
            SiteStartedSignal.RemoveListener(HandleHomeSiteStartedSignal);
            
            MapEntitySelectedSignal.RemoveListener(HandleMapEntitySelectedSignal);
            EntityRemovedSignal.RemoveListener(HandleEntityRemovedSignal);
            RefreshEntityMenuSignal.RemoveListener(HandleRefreshEntityMenuSignal);
            MapEntityRepositionedSignal.RemoveListener(HandleMapEntityRepositionedSignal);
            
            View.ConfirmButtonClicked -= OnConfirmButtonClicked;
            View.CancelButtonClicked -= OnCancelButtonClicked;
            base.OnRemove();
        }

        private void OnConfirmButtonClicked()
        {          
            // The work type is set before the dispatch so that listeners of
            // ConfirmSelectedEntityPurchaseSignal read ConstructEntity from Selection.
            Selection.SelectedBuilderWork = BuilderWorkType.ConstructEntity;
            ConfirmSelectedEntityPurchaseSignal.Dispatch();
        }      

        private void OnCancelButtonClicked()
        {       
            CancelEntityPurchaseSignal.Dispatch();
        }

        private void HandleHomeSiteStartedSignal()
        {           
            // The matrix and tile size must reach the view before Initialize, which runs last.
            View.SetMatrix(Model.Matrix);
            View.SetTileSize(Model.TileWidthWorld, Model.TileHeightWorld);
            View.Initialize();
        }

        private void HandleMapEntitySelectedSignal( int entityID )
        {
            // The ID argument is not read; the position comes from the service's current
            // selection, and this handler passes true as the placeable flag.
            View.RepositionCanvas(EntityService.GetSelectedEntityViewCoordinates(), true);
        }

        private void HandleEntityRemovedSignal(int entityID)
        {
            // The canvas hides only when nothing remains selected, so removing one entity while
            // another is still selected leaves it in place.
            if (!EntityService.IsAnySelected())
            {
                View.HideCanvas();
            }
        }

        /// <summary>
        /// Virtual so subclasses can change the rule; here a refresh hides the canvas unless a
        /// purchase is in progress.
        /// </summary>
        protected virtual void HandleRefreshEntityMenuSignal(int entityID)
        {           
            if (!PurchaseModel.Purchasing)
            {
                View.HideCanvas();
            }
        }

        private void HandleMapEntityRepositionedSignal( int entityID, Vector2 position, bool isPlaceable )
        {
            // The position and placeable flag come from the signal, so the canvas follows the
            // moved entity and passes on whether its current spot is placeable.
            View.RepositionCanvas(position, isPlaceable);
        }
    }
}

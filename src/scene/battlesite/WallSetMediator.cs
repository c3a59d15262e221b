/*
 * Mediator that pushes wall view data from WallSetModel into WallSetView. It either refreshes all
 * walls at once or updates only a given list of entity IDs.
 */
using jalnemex.strategy.entity.wall;
using jalnemex.strategy.scene.homesite;
using jalnemex.strategy.strings;

namespace jalnemex.strategy.scene.battlesite
{
    public class WallSetMediator : strange.extensions.mediation.impl.Mediator
    {
        [Inject]
        public WallSetView View { get; set; }

        [Inject]
        public WallSetModel WallSetModel { get; set; }

        [Inject]
        public WallViewsUpdatedSignal WallViewsUpdatedSignal { get; set; }

        [Inject]
        public EntitySetViewInitializedSignal EntitySetViewInitializedSignal { get; set; }

        [Inject]
        public WallSetModelGeneratedSignal WallSetModelGeneratedSignal { get; set; }

        /// <summary>
        /// The entity-set-view signal and the wall-model signal both trigger the same full refresh.
        /// Whichever arrives last therefore leaves the view matching the current model, whatever
        /// order the two come in.
        /// </summary>
        public override void OnRegister()
        {
            EntitySetViewInitializedSignal.AddListener(HandleEntitySetViewInitializedSignal);
            WallSetModelGeneratedSignal.AddListener(HandleEntitySetViewInitializedSignal);

            WallViewsUpdatedSignal.AddListener(HandleWallViewsUpdatedSignal);
        }

        public override void OnRemove()
        {
            EntitySetViewInitializedSignal.RemoveListener(HandleEntitySetViewInitializedSignal);
            WallSetModelGeneratedSignal.RemoveListener(HandleEntitySetViewInitializedSignal);

            WallViewsUpdatedSignal.RemoveListener(HandleWallViewsUpdatedSignal);
        }

        private void HandleEntitySetViewInitializedSignal()
        {
            View.UpdateWallViews(WallSetModel.WallViewInstances);
        }

        /// <summary>
        /// IDs without an entry in WallViewInstances are skipped. An update list of [4, 9] with
        /// only 4 in the model refreshes wall 4 alone.
        /// </summary>
        private void HandleWallViewsUpdatedSignal(System.Collections.Generic.List<int> entityIDs)
        {
            for (int i = 0; i < entityIDs.Count; i++)
            {
                var entityID = entityIDs[i];

                if (WallSetModel.WallViewInstances.ContainsKey(entityID))
                {
                    View.UpdateWallView(entityID, WallSetModel.WallViewInstances[entityID]);
                }
            }
        }
    }
}

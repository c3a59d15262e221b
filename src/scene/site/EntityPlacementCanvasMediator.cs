/*
 * Extends the placement canvas mediator with a typed view, and shows the confirm and cancel
 * buttons whenever an entity is added.
 */
using jalnemex.strategy.entity;

namespace jalnemex.strategy.scene.site
{
    public class EntityPlacementCanvasMediator : PlacementCanvasMediator
    {
        [Inject]
        public new EntityPlacementCanvasView View { get; set; }

        [Inject]
        public EntityAddedSignal EntityAddedSignal { get; set; }

        public override void OnRegister()
        {
            // base.View is pointed at the same instance before base.OnRegister runs, because the
            // new property hides the base one.
            base.View = View;
            base.OnRegister();

            EntityAddedSignal.AddListener(HandleEntityAddedSignal);
        }

        public override void OnRemove()
        {
            EntityAddedSignal.RemoveListener(HandleEntityAddedSignal);
            base.OnRemove();
        }

        private void HandleEntityAddedSignal(int arg1, EntityType arg2)
        {
            View.ShowCanvas();
        }
    }
}

/*
 * Army camp building view. It fires an "arrived" animator trigger, and it extends the base sorting
 * so the building sprite and transform use offset 110. The level sprite, its transform and the
 * level text use 115, a higher offset than the building.
 */
using jalnemex.strategy.services;
using UnityEngine;
using UnityEngine.UI;

namespace jalnemex.strategy.entity.armyCamp
{
    public class ArmyCampView : EntityView
    {
        [SerializeField] Animator _animator;

        const string ARRIVED_STRING = "arrived";


        internal void TriggerAnimation()
        {
            _animator.SetTrigger(ARRIVED_STRING);
        }

        public override void SetSortingOrder(SortingOrderService service, int order)
        {
            // The base entity sorting runs first, and the calls below apply this view's own
            // offsets afterwards.
            base.SetSortingOrder(service, order);

            service.UpdateSpriteRendererSortingOrder(order, 110, this.BuildingSpriteRenderer);
            service.UpdateSortingOrder(order, 110, this.BuildingSpriteRenderer.transform);
            
            // Level parts are sorted only when a level sprite renderer exists.
            if(LevelSpriteRenderer != null)
            {
                service.UpdateSpriteRendererSortingOrder(order, 115, LevelSpriteRenderer);
                service.UpdateSortingOrder(order, 115, LevelSpriteRenderer.transform);
                service.UpdateSortingOrder(order, 115, this.LevelTextField);
            }
        }
    }
}

/*
 * Sorts the sprite renderers of a fence into two layers through SortingOrderService. The front
 * pieces are placed at offset 201, just above the building offset of 200 in EntityView. The rear
 * pieces are placed at 180, between the shadow at 150 and the building at 200.
 */
using strange.extensions.mediation.impl;
using UnityEngine;
using jalnemex.strategy.services;

namespace jalnemex.strategy.entity
{
    public class FenceView : View, ISortingOrderView
    {
        [SerializeField]
        protected SpriteRenderer[] _rearFenceSpriteRenderers;
        [SerializeField]
        private SpriteRenderer[] _frontFenceSpriteRenderers;

        public int SortingOrder { get; set; }
        
        /// <summary>
        /// A null service returns without touching SortingOrder. Unlike EntityView, the service is
        /// not kept after the call. Null entries in either array are skipped.
        /// </summary>
        public virtual void SetSortingOrder(SortingOrderService service, int order)
        {
            if(service == null)
            {
                return;
            }
            SortingOrder = order;
            
            for (int i = 0; i < _frontFenceSpriteRenderers.Length; i++)
            {
                SpriteRenderer tmpRenderer = _frontFenceSpriteRenderers[i];
                if(tmpRenderer != null)
                {
                    service.UpdateSortingOrder(order, 
                        201, tmpRenderer.transform);
                    service.UpdateSpriteRendererSortingOrder(
                        SortingOrder,
                        201,
                        tmpRenderer);
                }
            }
            for (int i = 0; i < this._rearFenceSpriteRenderers.Length; i++)
            {
                SpriteRenderer tmpRenderer = _rearFenceSpriteRenderers[i];
                if(tmpRenderer != null)
                {
                    service.UpdateSpriteRendererSortingOrder(SortingOrder, 
                        180,
                        tmpRenderer);
                    service.UpdateSortingOrder(order, 
                        180,
                        tmpRenderer.transform);
                }
            }
        }
    }
}

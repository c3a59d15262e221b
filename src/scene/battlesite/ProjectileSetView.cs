/*
 * Holds the sorting-order service given by its mediator and applies it to sorting-order views
 * through SetSortingOrder.
 */
using jalnemex.strategy.entity;
using jalnemex.strategy.services;
using strange.extensions.mediation.impl;

namespace jalnemex.strategy.scene.battlesite
{
    public class ProjectileSetView : View
    {
        private SortingOrderService _sortingOrderService;

        internal void SetServices(SortingOrderService sortingOrderService)
        {
            _sortingOrderService = sortingOrderService;
        }

        private void SetSortingOrder(ISortingOrderView view, int order)
        {
            view.SetSortingOrder(_sortingOrderService, order);
        }
    }
}

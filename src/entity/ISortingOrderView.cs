/*
 * A view with a sorting order that can be set directly or through a call that is given the
 * SortingOrderService.
 */
using UnityEngine;
using jalnemex.strategy.entity;
using jalnemex.strategy.services;
using strange.extensions.mediation.impl;

namespace jalnemex.strategy.entity
{
	public interface ISortingOrderView
	{
		int SortingOrder { get; set; }
		void SetSortingOrder( SortingOrderService service, int order );
	}
}

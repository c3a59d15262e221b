/*
 * Signal types that start a purchase. The purchasable is always the first argument, followed by
 * zero to three extra typed arguments.
 */
using jalnemex.strategy.purchases.controller;
using jalnemex.strategy.alerts;
using strange.extensions.signal.impl;
using jalnemex.strategy.entity;

namespace jalnemex.strategy.purchases.controller
{
    public class BeginPurchaseSignal : Signal<IPurchasable>
	{
	}

	public class BeginPurchaseSignal<T> : Signal<IPurchasable, T>
	{
	}

	public class BeginPurchaseSignal<T,U> : Signal<IPurchasable, T, U>
	{
	}

	public class BeginPurchaseSignal<T,U,V> : Signal<IPurchasable, T, U, V>
	{
	}
}

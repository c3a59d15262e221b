/*
 * Describes a purchase that cannot be changed after construction: a currency, a price, and an
 * optional signal that PurchaseController dispatches with the argument array once the purchase is
 * confirmed. The four constructors differ only in the callback and its arguments.
 */
using jalnemex.strategy.currency;
using strange.extensions.signal.impl;

public class Purchase : IPurchasable
{
	public Purchase(CurrencyType currencyType, int price)
	{
		CurrencyType = currencyType;
		Price = price;
		CallbackArgumets = null;
		Callback = null;
	}
    public Purchase(CurrencyType currencyType, int price, ISignal callback)
    {
		CurrencyType = currencyType;
		Price = price;
		CallbackArgumets = null;
        Callback = callback;
    }

    /// <summary>
    /// The caller's array is stored as the same reference, so later edits to it show here.
    /// </summary>
    public Purchase(CurrencyType currencyType, int price, ISignal callback, object[] callbackArgumets)
    {
		CurrencyType = currencyType;
		Price = price;
        CallbackArgumets = callbackArgumets;
        Callback = callback;
    }

	/// <summary>
	/// Wraps the single value in a one-element array. A List&lt;int&gt;, as
	/// ArmyUnitPurchaseRequestCommand passes, binds to this overload rather than the array one.
	/// </summary>
	public Purchase(CurrencyType currencyType, int price, ISignal callback, object callbackArgumet)
	{
		CurrencyType = currencyType;
		Price = price;
		CallbackArgumets = new object[]{callbackArgumet};
		Callback = callback;
	}

	public CurrencyType CurrencyType { get; private set; }
	public int Price { get; private set; }

	public object[] CallbackArgumets { get; private set; }

	public ISignal Callback { get; private set; }
}

/*
 * A read-only pair of currency and amount for a refund. RefundPurchaseCommand credits at most the
 * free storage space for it.
 */
using jalnemex.strategy.purchases;
using jalnemex.strategy.currency;
public class Refund : IRefundable
{
	public Refund(CurrencyType currencyType, int amount)
	{
		_currencyType = currencyType;
		_amount = amount;
	}

	private CurrencyType _currencyType;
	private int _amount;

	public CurrencyType CurrencyType
	{
		get 
		{
			return _currencyType;
		}
	}

	public int Amount
	{
		get 
		{
			return _amount;
		}
	}
}

namespace jalnemex.strategy.purchases
{
	/// <summary>
	/// One conversion tier: at Threshold units of a currency, the cost in special currency is Rate.
	/// </summary>
	public class CurrencyRateModel
	{
		public int Threshold;
		public int Rate;
	}
}

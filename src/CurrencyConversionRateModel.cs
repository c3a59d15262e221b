/*
 * Holds one currency's tier table as threshold and rate pairs, read in list order, and finds the
 * entries around an amount for PurchaseModel's cost interpolation.
 */
using System.Collections.Generic;
using jalnemex.core;
using jalnemex.strategy.currency;
using System.Linq;
using jalnemex.strategy.purchases;

public class CurrencyRateModelPair
{
	public CurrencyRateModel MinRateModel;
	public CurrencyRateModel MaxRateModel;
}

public class CurrencyConversionRateModel
{
    public CurrencyType Type;
    public List<CurrencyRateModel> Rates;

    public int GetRate(int amount)
    {
        return Rates.FirstOrDefault(x => x.Threshold < amount)?.Rate ?? 0;
    }

	/// <summary>
	/// Both comparisons are strict, so an amount equal to a threshold matches neither side. With an
	/// ascending list, the pair brackets the amount.
	/// </summary>
	public CurrencyRateModelPair GetRateModel(int amount)
	{
		return new CurrencyRateModelPair()
		{
			MinRateModel = Rates.LastOrDefault(x => x.Threshold < amount),
			MaxRateModel = Rates.FirstOrDefault(x => x.Threshold > amount)
			};
	}
}

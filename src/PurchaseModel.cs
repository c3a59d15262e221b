/*
 * Holds the purchase state shared by the controller and commands, which is the selected
 * purchasable and the special currency amount needed to cover it. It also loads per-currency rate
 * tiers from a CSV resource. Initialize must run before GetCost, because it creates Rates. GetCost
 * prices an amount by linear interpolation between the two tiers around it.
 */
using System.Collections.Generic;
using System.Linq;
using jalnemex.strategy.currency;
using jalnemex.strategy.purchases;
using jalnemex.strategy.services;
using jalnemex.strategy.strings;
using strange.extensions.injector;

public class PurchaseModel
{
    /// <summary>
    /// Row layout: currency name, tier count N, N thresholds from column 2, then N rates right
    /// after them. For example, "Gold,2,100,1000,1,10" gives tiers (100,1) and (1000,10).
    /// </summary>
    private enum EntryColumns
    {
        CurrencyType = 0,
        TierCount = 1,
        StartIndex = 2,
        Rate = 3
    }

    public bool BuildingWalls;
    public bool Purchasing;
    public IPurchasable SelectedPurchasable;
    public int NecessarySpecialCurrencyAmount;

    public List<CurrencyConversionRateModel> Rates;
   
    [Inject]
    public CSVFileParserService _csvFileParserService { get; set; }

    [Inject]
    public ResourceLoaderService ResourceLoaderService { get; set; }

    [Inject]
    public EnumParser EnumParser { get; set; }

    public void Initialize()
    {
        // A new list is made here, so calling Initialize again replaces the tables rather than
        // appending to them.
        Rates = new List<CurrencyConversionRateModel>();
        List<string[]> csvData = _csvFileParserService.GetRowDataListFromDataString(ResourceLoaderService.LoadFile(ResourceType.CurrencyEntityConversionRateData), true);
        LoadAndSetRates(csvData);
    }

    void LoadAndSetRates(List<string[]> dataList)
    {
        foreach (string[] data in dataList)
        {
            CurrencyType currencyType = this.EnumParser.GetEnumElementFromName<CurrencyType>(data[(int)EntryColumns.CurrencyType]);
            int tierCount = int.Parse(data[(int)EntryColumns.TierCount]);

            int tiersStartIndex = (int)EntryColumns.StartIndex;
            // With tierCount 3, the thresholds are columns 2 to 4 and the rates are columns 5 to
            // 7.
            int ratesStartIndex = tiersStartIndex + tierCount;

            List<CurrencyRateModel> rates = new List<CurrencyRateModel>();
            for (int i = 0; i < tierCount; i++)
            {
                int threshold = int.Parse(data[tiersStartIndex + i]);
                int rate = int.Parse(data[ratesStartIndex + i]);
                CurrencyRateModel currencyRateModel = new CurrencyRateModel { Threshold = threshold, Rate = rate };
                // Contains uses CurrencyRateModel's Equals, so a tier is skipped only when an
                // equal one, by that definition, is already in the list.
                if (!rates.Contains(currencyRateModel))
                {
                    rates.Add(currencyRateModel);
                }
            }

            CurrencyConversionRateModel currencyConversionRateModel = new CurrencyConversionRateModel { Type = currencyType, Rates = rates };
            // CurrencyConversionRateModel keeps the default reference equality, so this fresh
            // instance is never found and every row is added. If two rows share a currency,
            // GetCost uses the earlier one.
            if (!Rates.Contains(currencyConversionRateModel))
            {
                Rates.Add(currencyConversionRateModel);
            }
        }
    }

    /// <summary>
    /// Returns 0 when the currency has no table. Example with tiers (100,1) and (1000,10) and
    /// amount 550: valueSoFar 450, deltaRate 9, deltaThreshold 900, step 100, so the cost is
    /// 450/100 + 1 = 5. Integer division drops partial steps.
    /// </summary>
    public int GetCost(CurrencyType currencyType, int amount)
    {
		CurrencyConversionRateModel currencyConversionRateModel = Rates.FirstOrDefault(x => x.Type == currencyType);
		int cost = 0;
		if (currencyConversionRateModel != null)
		{
			CurrencyRateModelPair currencyRateModelPair = currencyConversionRateModel.GetRateModel(amount);

			// Amount invested so far
			int valueSoFar  = amount - currencyRateModelPair.MinRateModel.Threshold;

			// Delta rate to Max rate from Min rate
			int deltaRate = currencyRateModelPair.MaxRateModel.Rate - currencyRateModelPair.MinRateModel.Rate;

			// Delta threshold to Max rate from Min rate
			int deltaThreshold = currencyRateModelPair.MaxRateModel.Threshold - currencyRateModelPair.MinRateModel.Threshold;

			// Amount required to raise by 1 rate unit
			int step = deltaThreshold / deltaRate;

			cost = valueSoFar / step + currencyRateModelPair.MinRateModel.Rate;
		}
        return cost;
    }
}

using System.Collections.Generic;
using jalnemex.strategy.services;
using jalnemex.strategy.strings;
using strange.extensions.injector;
using System.Linq;

public class TimeConversionSetModel
{
	/// <summary>
	/// Each row holds N, then N second thresholds, then N rates; all rows feed a single list.
	/// </summary>
	private enum EntryColumns
	{
		TierCount = 0,
		StartIndex = 1,	
	}

	private List<TimeRateModel> Rates;

	[Inject]
	public CSVFileParserService CSVFileParserService{ get; set; }

	[Inject]
	public ResourceLoaderService ResourceLoaderService { get; set; }

	public void Initialize()
	{
		Rates = new List<TimeRateModel>();
		List<string[]> csvData = CSVFileParserService.GetRowDataListFromDataString(ResourceLoaderService.LoadFile(ResourceType.TimeConversionRates), true);
		LoadAndSetRates(csvData);
	}

	void LoadAndSetRates(List<string[]> dataList)
	{
		foreach (string[] data in dataList)
		{
			int tierCount = int.Parse(data[(int)EntryColumns.TierCount]);

			int tiersStartIndex = (int)EntryColumns.StartIndex;
			int ratesStartIndex = tiersStartIndex + tierCount;

			for (int i = 0; i < tierCount; i++)
			{
				int thresholdSeconds = int.Parse(data[tiersStartIndex + i]);
				int rate = int.Parse(data[ratesStartIndex + i]);

				TimeRateModel timeRateModelrateModel = new TimeRateModel { ThresholdSeconds = thresholdSeconds, Rate = rate };
				if (!Rates.Contains(timeRateModelrateModel))
					Rates.Add(timeRateModelrateModel);
			}
		}
	}

	public int GetCurrencyAmountFromTimeInSeconds(float timeInSeconds)
	{
		// Assumes the rows give ascending thresholds. A time outside the tiers, or exactly on a
		// threshold, leaves one side null.
		TimeRateModel lowerThanRateModel = Rates.LastOrDefault(x => x.ThresholdSeconds < timeInSeconds);
		TimeRateModel higherThanRateModel = Rates.FirstOrDefault(x => x.ThresholdSeconds > timeInSeconds);

		float position = timeInSeconds - lowerThanRateModel.ThresholdSeconds;
		int thresholdDistance = higherThanRateModel.Rate - lowerThanRateModel.Rate;
		int thresholdTimeDistance = higherThanRateModel.ThresholdSeconds - lowerThanRateModel.ThresholdSeconds;
		int rateStep = thresholdTimeDistance / thresholdDistance;
		// For example, tiers (60 s to 1) and (3600 s to 20) give a step of 3540 / 19 = 186, so
		// 1000 s costs 940 / 186 + 1 ≈ 6.05, which floors to 6.
		float cost = (position / rateStep) + lowerThanRateModel.Rate;
		// The result is never below 1, so even a tiny remaining time costs something.
		return UnityEngine.Mathf.Clamp(UnityEngine.Mathf.FloorToInt(cost), 1, int.MaxValue);
	}
}

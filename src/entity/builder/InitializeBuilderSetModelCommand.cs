/*
 * Fills the injected BuilderSetModel from three CSV resources when the command runs. Builder
 * descriptions are keyed by their count column and carry a currency, price and time. The
 * instant-construction and instant-upgrade files each yield a list of entity types read from their
 * first column. EntityTypes is fixed to the builders dock alone. Each parse creates a new
 * collection, so running the command again replaces earlier data rather than appending to it.
 */
using System.Collections.Generic;
using jalnemex.strategy.currency;
using strange.extensions.command.impl;
using System.Globalization;

namespace jalnemex.strategy.entity.builder
{
    public class InitializeBuilderSetModelCommand : Command
    {
		private enum EntryColumns { Count = 0, CurrencyType = 1, Price = 2, Time = 3 };

		[Inject]
		public CSVFileParserService CSVFileParserService { get; set; }

		[Inject]
		public EnumParser EnumParser { get; set; }

		[Inject]
		public jalnemex.strategy.services.ResourceLoaderService ResourceLoaderService { get; set; }

		[Inject]
		public BuilderSetModel BuilderSetModel { get; set; }

		public override void Execute()
		{
			Initialize();
		}

		public void Initialize()
		{
			BuilderSetModel.EntityTypes = new List<EntityType>
			{
				EntityType.BuildersDock,
			};

			List<string[]> stringData = CSVFileParserService.GetRowDataListFromDataString(ResourceLoaderService.LoadFile(jalnemex.strategy.strings.ResourceType.BuilderConstructionDescription), true);
			ParseBuilderConstructions(stringData);

			stringData = CSVFileParserService.GetRowDataListFromDataString(ResourceLoaderService.LoadFile(jalnemex.strategy.strings.ResourceType.InstantConstructionDescription), true);
			ParseInstantConstructions(stringData);

			stringData = CSVFileParserService.GetRowDataListFromDataString(ResourceLoaderService.LoadFile(jalnemex.strategy.strings.ResourceType.InstantUpgradeDescription), true);
			ParseInstantUpgrades(stringData);
		}

		private void ParseBuilderConstructions(List<string[]> list)
		{
			BuilderSetModel.BuilderDescriptions = new Dictionary<int, BuilderImmutableModel>();

			foreach(string[] row in list)
			{
				// Each row needs four columns in Count, CurrencyType, Price, Time order; int.Parse
				// throws on non-numeric text.
				int count = int.Parse(row[(int)EntryColumns.Count]);
				CurrencyType currencyType = EnumParser.GetEnumElementFromName<CurrencyType>(row[(int)EntryColumns.CurrencyType]);
				int price = int.Parse(row[(int)EntryColumns.Price]);
				// Parsed with the invariant culture, so a decimal time uses a point on any device.
				float time = float.Parse(row[(int)EntryColumns.Time], CultureInfo.InvariantCulture);

				BuilderImmutableModel builderModel = new BuilderImmutableModel(price, currencyType, time);

				// Add throws on a repeated count, and GetBuilderDescription reads keys from 0
				// upward, so counts should start at 0 without gaps.
				BuilderSetModel.BuilderDescriptions.Add(count, builderModel);
			}
		}

		private void ParseInstantConstructions(List<string[]> list)
		{
			BuilderSetModel.InstantBuildings = new List<EntityType>();

			foreach(string[] row in list)
			{
				// Column 0 holds the type name; the Count member is used here only for its index,
				// 0.
				EntityType type = EnumParser.GetEnumElementFromName<EntityType>(row[(int)EntryColumns.Count]);
				BuilderSetModel.InstantBuildings.Add(type);
			}
		}

		private void ParseInstantUpgrades(List<string[]> list)
		{
			BuilderSetModel.InstantUpgrades = new List<EntityType>();

			foreach (string[] row in list)
			{
				// Same single-column layout as the instant-construction file.
				EntityType type = EnumParser.GetEnumElementFromName<EntityType>(row[(int)EntryColumns.Count]);
				BuilderSetModel.InstantUpgrades.Add(type);
			}
		}
    }
}

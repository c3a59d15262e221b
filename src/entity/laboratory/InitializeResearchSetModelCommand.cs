/*
 * Fills ResearchSetModel from four CSV resources: cost, improvement and info descriptions keyed by
 * research type, then saved research levels. Afterwards every type that has a cost description but
 * no saved level gets a level-0 entry, so a lookup by any costed type finds a research record.
 * Each parse replaces its dictionary, and a repeated research type in any file makes
 * Dictionary.Add throw.
 */
using System.Collections.Generic;
using jalnemex.core.collections;
using jalnemex.strategy.currency;
using jalnemex.strategy.services;
using jalnemex.strategy.strings;
using strange.extensions.command.impl;
using UnityEngine;
using System.Globalization;

namespace jalnemex.strategy.entity.laboratory {
	public class InitializeResearchSetModelCommand : Command {
		#region - properties -

		[Inject] public CSVFileParserService     CSVFileParserService    { get; set; }
		[Inject]
		public EnumParser EnumParser { get; set; }
		[Inject]
		public ResourceLoaderService ResourceLoaderService    { get; set; }

		[Inject]
		public ResearchSetModel ResearchSetModel             { get; set; }

		#endregion

		#region - enums -

		private enum ResearchEntryColumns {
			ResearchType = 0,
			Level
		}

		/// <summary>
		/// Cost rows hold the type, a level count N, the currency, the instant discount, N integer
		/// prices, then N times in minutes.
		/// </summary>
		private enum CostEntryColumns {
			ResearchType = 0,
			LevelCount,
			CurrencyType,
			InstantDiscount,
			LevelSpecificDataStart
		}

		/// <summary>
		/// Improvement rows hold the type, a level count N, then N float values.
		/// </summary>
		private enum ImprovementEntryColumns {
			ResearchType = 0,
			LevelCount,
			LevelSpecificDataStart
		}

		/// <summary>
		/// Info rows need all six columns.
		/// </summary>
		private enum InfoEntryColumns {
			ResearchType = 0,
			Name,
			Description,
			Increase,
			IconPath,
			GreyIconPath
		}

		#endregion

		#region - public methods -

		public override void Execute() {
			Initialize();
		}

		#endregion

		#region - utility methods -

		public void Initialize() {
			// cost
			List<string[]> dataList = CSVFileParserService.GetRowDataListFromDataString(ResourceLoaderService.LoadFile(ResourceType.ResearchCostDescriptions));
			ParseCostDescriptions(dataList);

			// improvements
			dataList = CSVFileParserService.GetRowDataListFromDataString(ResourceLoaderService.LoadFile(ResourceType.ResearchImprovmentDescriptions));
			ParseImprovementDescriptions(dataList);

			// infos
			dataList = CSVFileParserService.GetRowDataListFromDataString(ResourceLoaderService.LoadFile(ResourceType.ResearchInfoDescriptions));
			ParseInfoDescriptions(dataList);

			// models
            string filePath = ResourceLoaderService.LoadFile(ResourceType.ResearchModels);
            // Saved levels are parsed before the fill loop below. That loop needs the Research
            // dictionary created here and must not overwrite the levels read from it.
            dataList = CSVFileParserService.GetRowDataListFromDataString(filePath, false);

            ParseResearchModels(dataList);

			// Keys come from CostDescriptions, so ParseCostDescriptions must run first; types that
			// appear only in other files get no entry.
			List<ResearchType> keys = new List<ResearchType>(ResearchSetModel.CostDescriptions.Keys);
			for (int i = 0; i < keys.Count; i++) {
				var type = keys[i];
				if (ResearchSetModel.Research.ContainsKey(type) == false) {
					// New entries start at level 0, with the type used as both the key and Type.
					ResearchSetModel.Research.Add(type, new ResearchMutableModel { Type = type, Level = 0 });
				}
			}
		}

		void ParseCostDescriptions(List<string[]> list) {
			ResearchSetModel.CostDescriptions = new Dictionary<ResearchType, ResearchCostImmutableModel>();
			foreach (string[] entry in list) {
				ResearchType researchType = EnumParser.GetEnumElementFromName<ResearchType>(entry[(int)CostEntryColumns.ResearchType]);
				ResearchCostImmutableModel model = new ResearchCostImmutableModel { Type = researchType };

				// InvariantCulture makes '.' the decimal separator on any device locale; the
				// integer fields use int.Parse without a culture.
				model.InstantDiscount = float.Parse(entry[(int)CostEntryColumns.InstantDiscount], CultureInfo.InvariantCulture);
				// A level count of 0 yields empty Price and Time maps and reads no per-level
				// columns.
				int levelCount = int.Parse(entry[(int)CostEntryColumns.LevelCount]);
				model.CurrencyType = EnumParser.GetEnumElementFromName<CurrencyType>(entry[(int)CostEntryColumns.CurrencyType]);
				int prestartOffset = (int)CostEntryColumns.LevelSpecificDataStart;
				// Price and Time are keyed by level, 0 to N - 1.
				List<int> levels = new List<int>();
				List<int> prices = new List<int>();
				int v;

                // Prices occupy indices 4 to 3 + N.
                for (int i = 0; i < levelCount; i++) {
					v = int.Parse(entry[prestartOffset + i]);
					levels.Add(i);
					prices.Add(v);
				}

				// Times start right after the N prices. For T,2,C,0.5,100,200,1.5,3 the offset is
				// 4 + 2 = 6, giving Price {0: 100, 1: 200} and Time {0: 1.5, 1: 3}.
				int timesOffset = ((int)CostEntryColumns.LevelSpecificDataStart) + levelCount;
				List<float> timesInMinutes = new List<float>();
				float f;

                for (int i = 0; i < levelCount; i++) {
					f = float.Parse(entry[timesOffset + i], CultureInfo.InvariantCulture);
					timesInMinutes.Add(f);
				}

				// Both maps are built from the same levels list, pairing each level index with the
				// value at that position.
				model.Price = new ReadOnlyDictionary<int, int>(levels, prices, IntEqualityComparer.Default);
				model.Time = new ReadOnlyDictionary<int, float>(levels, timesInMinutes, IntEqualityComparer.Default);

				ResearchSetModel.CostDescriptions.Add(researchType, model);
			}
		}

		void ParseImprovementDescriptions(List<string[]> list) {
			ResearchSetModel.ImprovementDescriptions = new Dictionary<ResearchType, ResearchImprovementImmutableModel>();
			foreach (string[] entry in list) {
				ResearchType researchType = EnumParser.GetEnumElementFromName<ResearchType>(entry[(int)ImprovementEntryColumns.ResearchType]);
				ResearchImprovementImmutableModel model = new ResearchImprovementImmutableModel { Type = researchType };
				int levelCount = int.Parse(entry[(int)ImprovementEntryColumns.LevelCount]);
				int offset = (int)ImprovementEntryColumns.LevelSpecificDataStart;
				List<int> levels = new List<int>();
				List<float> improvements = new List<float>();
				float v;

                // Improvement values are keyed by level index 0 to N - 1, like the cost data.
                for (int i = 0; i < levelCount; i++) {
					v = float.Parse(entry[offset + i], CultureInfo.InvariantCulture);
					levels.Add(i);
					improvements.Add(v);
				}

				model.Improvement = new ReadOnlyDictionary<int, float>(levels, improvements, IntEqualityComparer.Default);

				ResearchSetModel.ImprovementDescriptions.Add(researchType, model);
			}
		}

		void ParseInfoDescriptions(List<string[]> list) {
			ResearchSetModel.InfoDescriptions = new Dictionary<ResearchType, ResearchInfoImmutableModel>();
			foreach (string[] entry in list) {
				ResearchType researchType = EnumParser.GetEnumElementFromName<ResearchType>(entry[(int)InfoEntryColumns.ResearchType]);
				ResearchInfoImmutableModel model = new ResearchInfoImmutableModel { Type = researchType };
				model.Name = entry[(int)InfoEntryColumns.Name];
				model.Description = entry[(int)InfoEntryColumns.Description];
				// bool.Parse accepts True or False in any letter case and throws on anything else.
				model.Increase = bool.Parse(entry[(int)InfoEntryColumns.Increase]);
				model.IconPath = entry[(int)InfoEntryColumns.IconPath];
				model.GreyIconPath = entry[(int)InfoEntryColumns.GreyIconPath];

				ResearchSetModel.InfoDescriptions.Add(researchType, model);
			}
		}

		/// <summary>
		/// Rows give a type and a level; a type repeated in the saved file throws.
		/// </summary>
		void ParseResearchModels(List<string[]> list) {
			ResearchSetModel.Research = new Dictionary<ResearchType, ResearchMutableModel>();
			foreach (string[] entry in list) {
				ResearchType researchType = EnumParser.GetEnumElementFromName<ResearchType>(entry[(int)ResearchEntryColumns.ResearchType]);
				int level = int.Parse(entry[(int)ResearchEntryColumns.Level]);
				ResearchSetModel.Research.Add(researchType, new ResearchMutableModel { Type = researchType, Level = level });
			}
		}
		#endregion
	}
}

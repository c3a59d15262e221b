/*
 * Loads the saved attack and defense logs into the shared set. Each resource file is split into
 * rows by the CSV service, and each row becomes a LogMutableModel. Columns are read by position,
 * so their order must match the array written by SaveBattleLogSetModelCommand. The troop and loot
 * columns hold their own lists separated by ':' and ';', which the two helper methods parse.
 */
using jalnemex.strategy.player;
using jalnemex.strategy.strings;
using jalnemex.strategy.services;

using System;
using System.Collections.Generic;
using strange.extensions.signal.impl;
using strange.extensions.command.impl;
using jalnemex.strategy.currency;
using jalnemex.strategy.entity;

namespace jalnemex.strategy.battleLog.controller {
	public class InitializeBattleLogSetModelCommand : Command {
		/// <summary>
		/// Members are column positions in a row; adding or reordering one shifts every read below.
		/// </summary>
		private enum EntryColumns {
			EnemyName,
			EnemyClan,
			EnemyTrophies,
			TroopsExpended,
			LootResources,
			LootTrophies,
			Victory,
			Stars,
			Destroyed,
			Replay,
			TimeOfBattle,
		}

		[Inject]
		public BattleLogSetModel BattleLogSetModel { get; set; }

		[Inject]
		public ResourceLoaderService ResourceLoaderService { get; set; }

		[Inject]
		public CSVFileParserService CSVFileParserService { get; set; }

		[Inject]
        public EnumParser EnumParser { get; set; }

		public override void Execute() {
		    string data = ResourceLoaderService.LoadFile(ResourceType.AttackLogs);
            List<string[]> listOfRows = CSVFileParserService.GetRowDataListFromDataString(data, false);
            BattleLogSetModel.AttackLogs = ParseLogs(listOfRows);

		    data = ResourceLoaderService.LoadFile(ResourceType.DefenseLogs);
		    listOfRows = CSVFileParserService.GetRowDataListFromDataString(data, false);
		    BattleLogSetModel.DefenseLogs = ParseLogs(listOfRows);
		}

	    private List<LogMutableModel> ParseLogs(List<String[]> list) {
	        var result = new List<LogMutableModel>();
            foreach (var item in list) {
                DateTime time;
                // A time that fails to parse is left as DateTime.MinValue rather than stopping the
                // load.
                DateTime.TryParse(item[(int)EntryColumns.TimeOfBattle], out time);

                // Enemy level is not stored in the file and is always set to 1; a malformed number
                // or boolean throws and ends the whole load.
                var log = new LogMutableModel(item[(int)EntryColumns.EnemyName],
                    item[(int)EntryColumns.EnemyClan],
                    1,
                    Int32.Parse(item[(int)EntryColumns.EnemyTrophies]),
                    Int32.Parse(item[(int)EntryColumns.LootTrophies]),
                    Boolean.Parse(item[(int)EntryColumns.Victory]),
                    Int32.Parse(item[(int)EntryColumns.Stars]),
                    Single.Parse(item[(int)EntryColumns.Destroyed]),
                    Boolean.Parse(item[(int)EntryColumns.Replay]),
                    time,
                    ParseExpendedTroops(item[(int)EntryColumns.TroopsExpended]),
                    ParseLootResources(item[(int)EntryColumns.LootResources]));
                result.Add(log);
            }
	        return result;
	    }

        private Dictionary<EntityType, LogTroopModel> ParseExpendedTroops(string data) {
            var dictionary = new Dictionary<EntityType, LogTroopModel>();

            // A value like type:level:count;type:level:count splits on both symbols into one flat
            // array, read three items at a time; an empty value yields no items and an empty
            // dictionary.
            char[] delSymbol = new char[] { ':', ';' };
            var items = data.Split(delSymbol, StringSplitOptions.RemoveEmptyEntries);
            for (var i = 0; i < items.Length; i+=3) {
	            EntityType type = EnumParser.GetEnumElementFromName<EntityType>(items[i]);
	            int level = Int32.Parse(items[i + 1]);
	            int count = Int32.Parse(items[i + 2]);
                // If a type repeats, the first entry wins and later ones are skipped.
                if (!dictionary.ContainsKey(type)) {
                    dictionary.Add(type, new LogTroopModel(type, level, count));
                }
            }
            return dictionary;
        }

	    private Dictionary<CurrencyType, int> ParseLootResources(string data) {
            var dictionary = new Dictionary<CurrencyType, int>();
            
            char[] delSymbol = new char[] { ':', ';' };
            var items = data.Split(delSymbol, StringSplitOptions.RemoveEmptyEntries);

            // Same format with type:amount pairs, read two items at a time; a repeated currency
            // also keeps its first amount.
            for (var i = 0; i < items.Length; i += 2) {
                CurrencyType type = EnumParser.GetEnumElementFromName<CurrencyType>(items[i]);
                int value = Int32.Parse(items[i + 1]);
                if (!dictionary.ContainsKey(type)) {
                    dictionary.Add(type, value);
                }
            }
            return dictionary;
	    }
	}
}

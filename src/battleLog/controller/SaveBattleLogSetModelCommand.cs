/*
 * Writes both log lists back to their resource files. Each log becomes a row of strings in the
 * column order InitializeBattleLogSetModelCommand reads. The CSV service joins the rows, and the
 * saver service stores the result under the list's resource type. Troops and loot are flattened
 * into text separated by ':' and ';' by the two helpers.
 */
using strange.extensions.command.impl;
using strange.extensions.injector.api;

using System;
using System.Collections.Generic;
using System.Text;

using jalnemex.strategy.currency;
using jalnemex.strategy.entity;
using jalnemex.strategy.army;
using jalnemex.strategy.strings;
using jalnemex.strategy.services;
using jalnemex.strategy.scene.battlesite;
using jalnemex.strategy.scene.main;

using System.Linq;

namespace jalnemex.strategy.battleLog.controller {

	public class SaveBattleLogSetModelCommand : Command {

        [Inject]
		public ResourceSaverService ResourceSaverService { get; set; }

		[Inject]
		public BattleLogSetModel BattleLogSetModel { get; set; }

        [Inject]
        public CSVFileParserService CSVFileParserService { get; set; }

		public override void Execute() {
            SaveLogs(BattleLogSetModel.AttackLogs, ResourceType.AttackLogs);
            SaveLogs(BattleLogSetModel.DefenseLogs, ResourceType.DefenseLogs);
        }

        private void SaveLogs(List<LogMutableModel> logList, ResourceType type) {
            List<string[]> dataList = new List<string[]>();
            foreach (var log in logList) {
                // Element order here defines the file's columns; enemy level is not written, so it
                // comes back as 1 on load.
                string[] items = {
                    log.EnemyName.ToString(),
                    log.EnemyClan.ToString(),
                    log.EnemyTrophies.ToString(),
                    ExpendedTroopsToString(log.TroopsExpended),
                    LootResourcesToString(log.LootResources),
                    log.LootTrophies.ToString(),
                    log.Victory.ToString(),
                    log.Stars.ToString(),
                    log.Damage.ToString(),
                    log.Replay.ToString(),
                    log.TimeOfBattle.ToString(),
                };
                dataList.Add(items);
            }

            string dataString = CSVFileParserService.GetDataStringFromRowDataList(dataList);
            ResourceSaverService.SaverFileString(type, dataString);
        }

        string ExpendedTroopsToString(Dictionary<EntityType, LogTroopModel> troops) {
            StringBuilder builder = new StringBuilder();
            foreach (var pair in troops) {
                // Each entry adds its type name, level and count joined by ':' and ended by ';'.
                // The final ';' is trimmed, so the loader can split on both symbols and read
                // triples; an empty dictionary gives an empty string.
                builder.Append(pair.Key).Append(":").Append(pair.Value.Level).Append(":").Append(pair.Value.Count).Append(';');
            }
            return builder.ToString().TrimEnd(';');
        }
        
        string LootResourcesToString(Dictionary<CurrencyType, int> loots) {
            StringBuilder builder = new StringBuilder();
            foreach (var pair in loots) {
                // Same scheme with currency name and amount pairs, which the loader reads back two
                // items at a time.
                builder.Append(pair.Key).Append(":").Append(pair.Value).Append(';');
            }
            return builder.ToString().TrimEnd(';');
        }
	}

	public class SaveBattleLogSetModelSignal : strange.extensions.signal.impl.Signal { }
}   

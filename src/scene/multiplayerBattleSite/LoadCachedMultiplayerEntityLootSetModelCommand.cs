/*
 * Builds the BattleEntry loot list from the EntityLootModels part of the current cached battle,
 * one BattleEntityLootEntry per CSV row.
 */
using jalnemex.strategy.currency;
using jalnemex.strategy.scene.battlesite;
using strange.extensions.command.impl;
namespace jalnemex.strategy.scene.multiplayerBattleSite
{
    public class LoadCachedMultiplayerEntityLootSetModelCommand : Command
    {
        /// <summary>
        /// Column indices within each loot row: entity ID first, then currency name, then amount.
        /// </summary>
        private enum LootEntryColumns
        {
            ID,
            CurrencyType,
            Amount,
        }

        [Inject]
        public BattleCacheService BattleCacheService { get; set; }

        [Inject]
        public battlesite.BattleEntry BattleEntry { get; set; }

        [Inject]
        public CSVFileParserService CSVFileParserService { get; set; }

        [Inject]
        public EnumParser EnumParser { get; set; }

        public override void Execute()
        {
            DeserializeEntityLootEnties(BattleCacheService.LoadFile(strings.ResourceType.EntityLootModels), BattleEntry);
        }

        private void DeserializeEntityLootEnties(string data, BattleEntry entry)
        {
            var lootData = CSVFileParserService.GetRowDataListFromDataString(data, false);

            // The array is replaced and sized to the row count, so no rows give an empty array;
            // rows keep their order.
            entry.entityLoot = new BattleEntityLootEntry[lootData.Count];
            int id;
            CurrencyType currencyType;
            int amount;
            string[] lootValues;

            for (int i = 0; i < lootData.Count; i++)
            {
                lootValues = lootData[i];

                // A row "12,Gold,300" becomes id 12, CurrencyType.Gold and an amount of 300. The
                // currency name is resolved through EnumParser. A non-numeric ID or amount makes
                // int.Parse throw FormatException.
                id = int.Parse(lootValues[(int)LootEntryColumns.ID]);
                currencyType = EnumParser.GetEnumElementFromName<CurrencyType>(lootValues[(int)LootEntryColumns.CurrencyType]);
                amount = int.Parse(lootValues[(int)LootEntryColumns.Amount]);

                entry.entityLoot[i] = new BattleEntityLootEntry()
                {
                    id = id,
                    type = currencyType,
                    amount = amount
                };
            }
        }
    }
}

using System.Collections.Generic;
using jalnemex.strategy.currency;
using jalnemex.strategy.services;
using jalnemex.strategy.strings;
using strange.extensions.command.impl;

namespace jalnemex.strategy.scene.battlesite
{
    /// <summary>
    /// Saves the battle's result so far, as AwardBattleLootCommand reads it back at home: a header
    /// row, then one row of earned gold, earned water, earned cups, earned stars, victory,
    /// destroyed building percentage, earned experience and whether it is a multiplayer battle.
    /// </summary>
    public class SaveBattleModelCommand : Command
    {
        [Inject]
        public BattleModel BattleModel { get; set; }

        [Inject]
        public CSVFileParserService CSVFileParserService { get; set; }

        [Inject]
        public ResourceSaverService ResourceSaverService { get; set; }

        public override void Execute()
        {
            var rows = new List<string[]>
            {
                new[] { "EarnedGold", "EarnedWater", "EarnedCups", "EarnedStars", "IsVictorious", "DestroyedBuildingPercentage", "EarnedExperience", "IsMultiplayerBattle" },
                new[]
                {
                    GetEarned(CurrencyType.Gold).ToString(),
                    GetEarned(CurrencyType.Water).ToString(),
                    BattleModel.EarnedCups.ToString(),
                    BattleModel.EarnedStars.ToString(),
                    BattleModel.Victory.ToString(),
                    BattleModel.DestroyedBuildingPercentage.ToString(),
                    BattleModel.EarnedExperience.ToString(),
                    BattleModel.IsMultiplayerBattle.ToString()
                }
            };
            ResourceSaverService.SaverFileString(ResourceType.BattleModel, CSVFileParserService.GetDataStringFromRowDataList(rows));
        }

        private int GetEarned(CurrencyType currencyType)
        {
            int amount;
            return BattleModel.EarnedResources.TryGetValue(currencyType, out amount) ? amount : 0;
        }
    }
}

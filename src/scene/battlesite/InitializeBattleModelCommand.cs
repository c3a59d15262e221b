/*
 * Prepares BattleModel for a battle from the player's current holdings. For each currency in
 * CurrencySetModel, it records the type, the current amount as the base resource, the combined
 * storage capacity as the maximum, and zero earned. The result counters are then zeroed, Victory
 * is cleared, LoadCount is reset and the battle is marked as multiplayer.
 */
using jalnemex.strategy.currency;
using jalnemex.strategy.entity.storage;
using strange.extensions.command.impl;

namespace jalnemex.strategy.scene.battlesite
{
    public class InitializeBattleModelCommand : Command
    {
        [Inject]
        public BattleModel BattleModel { get; set; }

        [Inject]
        public CurrencySetModel CurrencySetModel { get; set; }

        [Inject]
        public StorageSetModel StorageSetModel { get; set; }

        public override void Execute()
        {
            BattleModel.CurrencyTypes.Clear();

            CurrencyType currency;
            foreach (var pair in CurrencySetModel.CurrencyInstances)
            {
                currency = pair.Key;
                BattleModel.CurrencyTypes.Add(currency);
                // A missing key is added before it is overwritten. Keys for currencies no longer
                // in CurrencySetModel keep their earlier values, while CurrencyTypes is rebuilt
                // from empty.
                if (!BattleModel.BaseResources.ContainsKey(currency))
                    BattleModel.BaseResources.Add(currency, 0);
                BattleModel.BaseResources[currency] = pair.Value.Amount;
                if (!BattleModel.ResourceMaximums.ContainsKey(currency))
                    BattleModel.ResourceMaximums.Add(currency, 0);
                BattleModel.ResourceMaximums[currency] = StorageSetModel.GetCombinedCapacity(currency);
                BattleModel.EarnedResources[currency] = 0;
            }

            BattleModel.Victory = false;
            BattleModel.EarnedCups = 0;
            BattleModel.EarnedStars = 0;
            BattleModel.CupMaximum = 0;
            BattleModel.DestroyedBuildingPercentage = 0;
            BattleModel.EarnedExperience = 0;
            BattleModel.IsMultiplayerBattle = true;
            BattleModel.LoadCount = 0;
        }
    }
}

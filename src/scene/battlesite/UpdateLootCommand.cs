using jalnemex.strategy.animation;
using jalnemex.strategy.core;
using jalnemex.strategy.entity.loot;
using strange.extensions.command.impl;

namespace jalnemex.strategy.scene.battlesite
{
    /// <summary>
    /// When a building holding loot is damaged, the loot it has lost so far is taken: the battle's
    /// earned amount of each of its currencies becomes the base's total lost loot of that currency.
    /// </summary>
    public class UpdateLootCommand : Command
    {
        [Inject]
        public GameEntity GameEntity { get; set; }

        [Inject]
        public EntityLootService EntityLootService { get; set; }

        [Inject]
        public BattleModel BattleModel { get; set; }

        [Inject]
        public EarnedLootAmountChangedSignal EarnedLootAmountChangedSignal { get; set; }

        [Inject]
        public EntityCurrencyAnimationSignal EntityCurrencyAnimationSignal { get; set; }

        public override void Execute()
        {
            if (GameEntity.Type != GameEntityType.Building)
            {
                return;
            }

            var loot = EntityLootService.GetInstance(GameEntity.ID);
            if (loot == null)
            {
                return;
            }

            foreach (var currencyType in loot.Currencies.Keys)
            {
                BattleModel.EarnedResources[currencyType] = EntityLootService.GetTotalLostLoot(currencyType);
                EntityCurrencyAnimationSignal.Dispatch(GameEntity.ID, currencyType);
                EarnedLootAmountChangedSignal.Dispatch(currencyType);
            }
        }
    }
}

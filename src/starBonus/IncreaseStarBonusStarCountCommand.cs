/*
 * Adds the injected number of stars to the oldest available star bonus buffer. When that buffer
 * reaches the service's threshold, the command empties it, stamps its flush time, and moves the
 * overflow into the next buffer found. It then pays out the current league's reward, with each
 * amount boosted by research, and shows the star bonus screen. The model is saved whenever a
 * buffer was found, and nothing happens when there is none.
 */
namespace jalnemex.strategy.starBonus
{
    using strange.extensions.command.impl;
    using jalnemex.core.repositories;
    using jalnemex.strategy.core.commerce;
    using jalnemex.strategy.league;
    using jalnemex.strategy.scene.userInterface;
    using jalnemex.strategy.player;
    using jalnemex.strategy.currency.controller;
    using jalnemex.strategy.entity.laboratory;
    using System;

    public class IncreaseStarBonusStarCountCommand : Command
    {
        [Inject]
        public int StarCount { get; set; }

        [Inject]
        public PlayerModel PlayerModel { get; set; }

        [Inject]
        public StarBonusService StarBonusService { get; set; }

        [Inject]
        public UIControllerNew UIController { get; set; }

        [Inject]
        public CurrencyIncreaseAmountSignal CurrencyIncreaseAmountSignal { get; set; }

        [Inject]
        public SaveStarBonusModelSignal SaveStarBonusModelSignal { get; set; }

        [Inject]
        public ResearchService ResearchService { get; set; }

        [Inject("STAR")]
        public IComponentRepository<LeagueBonusReward, LeagueAddress> LeagueBonusRewards { get; set; }

        public override void Execute()
        {
            StarBonusBuffer oldestAvailableBuffer = StarBonusService.GetOldestAvailableBuffer();

            if (oldestAvailableBuffer != null)
            {
                oldestAvailableBuffer.StarCount += StarCount;
                if (oldestAvailableBuffer.StarCount >= StarBonusService.GetStarThreshold())
                {
                    // For example, with a threshold of 10, a buffer holding 8 stars that receives
                    // 5 reaches 13, leaving an overflow of 3.
                    int fillLeftOver = oldestAvailableBuffer.StarCount - StarBonusService.GetStarThreshold();
                    oldestAvailableBuffer.StarCount = 0;
                    // The buffer is emptied and stamped before the second lookup below.
                    oldestAvailableBuffer.FlushTimestamp = DateTime.Now;
                    
                    StarBonusBuffer nextBuffer = StarBonusService.GetOldestAvailableBuffer();
                    if (nextBuffer != null)
                    {
                        // The overflow replaces the next buffer's count rather than adding to it.
                        // If no next buffer is found, the overflow is not stored anywhere.
                        nextBuffer.StarCount = fillLeftOver;
                    }

                    LeagueAddress currentLeagueAddress = PlayerModel.League.Current;
                    LeagueBonusReward reward = LeagueBonusRewards.GetByOwner(currentLeagueAddress);

                    // Each price entry in the league's reward is granted separately, at the amount
                    // returned by the research service.
                    for (int idx = 0; idx < reward.Price.Count; ++idx)
                    {
                        Price item = reward.Price[idx];
                        int increasedAmount = ResearchService.GetIncreasedWinBonus(item.Amount);
                        CurrencyIncreaseAmountSignal.Dispatch(item.Type, increasedAmount);
                    }

                    UIController.Show(UserInterfaceStateType.StarBonus);
                }

                // The save runs whether or not the threshold was reached.
                SaveStarBonusModelSignal.Dispatch();
            }
        }
    }
}

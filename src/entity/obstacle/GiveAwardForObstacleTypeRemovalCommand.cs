/*
 * Pays the reward for removing an obstacle of the injected type. It looks up the award row, picks
 * the currency amount for the current headquarters level, and adds that currency and the row's
 * fixed experience. It also starts the currency animation on the entity with the injected ID. A
 * type with no award row gives nothing.
 */
using jalnemex.strategy.animation;
using jalnemex.strategy.currency;
using jalnemex.strategy.currency.controller;
using jalnemex.strategy.experience;
using jalnemex.strategy.http;
using strange.extensions.command.impl;

namespace jalnemex.strategy.entity.obstacle
{
    public class GiveAwardForObstacleTypeRemovalCommand : Command
    {
        #region Injected

        [Inject]
        public int EntityID { get; set; }

        [Inject]
        public EntityType EntityType { get; set; }

        [Inject]
        public EntitySetModel EntitySetModel { get; set; }

        [Inject]
        public ObstacleAwardSetModel ObstacleAwardSetModel { get; set; }


        [Inject]
        public CurrencyIncreaseAmountSignal CurrencyIncreaseAmountSignal { get; set; }

        [Inject]
        public AddExperienceSignal AddExperienceSignal { get; set; }

        [Inject]
        public EntityCurrencyAnimationSignal EntityCurrencyAnimationSignal { get; set; }

        #endregion Injected

        public override void Execute()
        {


            ObstacleAwardImmutableModel  obstacleAwardImmutableModel = this.ObstacleAwardSetModel.GetObstacleAwardDescription(this.EntityType);

            if(obstacleAwardImmutableModel != null)
            {
                CurrencyType currencyType = obstacleAwardImmutableModel.AwardCurrencyType;
                int headquartersInstanceLevel = this.EntitySetModel.GetEntityInstanceLevel(EntityType.Headquarters);
                // The headquarters level is used directly as the index into the amount table. With
                // amounts [5, 10, 20], level 1 pays 10, and level 3 falls outside the table and
                // pays 0. A 0 amount is still dispatched, along with the experience and the
                // animation.
                int amount = obstacleAwardImmutableModel.GetAwardAmount(headquartersInstanceLevel);

                this.CurrencyIncreaseAmountSignal.Dispatch(currencyType, amount);
                this.AddExperienceSignal.Dispatch(obstacleAwardImmutableModel.Experience);

                this.EntityCurrencyAnimationSignal.Dispatch(EntityID, currencyType);
            }
        }
    }
}

/*
 * Fans each run of this command out to timed features. The boost tick goes out only while some
 * entity is boosting, and the shield tick only while a shield is active. After that, the
 * special-offer time is updated and the VIP timer signal is dispatched on every call.
 */
using jalnemex.strategy.shield;
using jalnemex.strategy.entity.boost;
using jalnemex.strategy.specialOffers;
using jalnemex.strategy.vip.controller;
using strange.extensions.command.impl;


namespace jalnemex.strategy.entity.controller
{
    /// <summary>
    /// Home site second passed command.
    /// </summary>
    public class HomeSiteSecondPassedCommand : Command
    {
        #region Injects
        [Inject]
        public EntitySetModel EntitySetModel { get; set; }

        [Inject]
        public BoostSecondsPassedSignal BoostSecondsPassedSignal { get; set; }

        [Inject]
        public ShieldSetModel ShieldSetModel { get; set; }

        [Inject]
        public VipUpdateTimerSignal VipUpdateTimerSignal { get; set; }

        [Inject]
        public ShieldSecondPassedSignal ShieldSecondPassedSignal { get; set; }

        [Inject]
        public SpecialOffersService SpecialOffersService { get; set; }
        #endregion Injects

        public override void Execute()
        {
            if (EntitySetModel.IsAnyEntityInBoostState())
                BoostSecondsPassedSignal.Dispatch();

            if (ShieldSetModel.IsShieldActive())
                ShieldSecondPassedSignal.Dispatch();

            SpecialOffersService.UpdateTime();
            VipUpdateTimerSignal.Dispatch();
        }
    }
}

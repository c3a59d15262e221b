/*
 * On register, asks StarBonusService for its oldest available buffer and shows that buffer's star
 * count in the view, or zero stars when the service returns null.
 */
using jalnemex.strategy.starBonus;
using strange.extensions.mediation.impl;

namespace jalnemex.strategy.scene.userInterface
{
    public class BattleSelectionStarBonusMediator : Mediator
    {
        [Inject]
        public BattleSelectionStarBonusView View { get; set; }

        [Inject]
        public StarBonusService StarBonusService { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();

            StarBonusBuffer buffer = StarBonusService.GetOldestAvailableBuffer();
            var starCount = (buffer != null) ? buffer.StarCount : 0;
            View.SetStars(starCount);
        }
    }
}

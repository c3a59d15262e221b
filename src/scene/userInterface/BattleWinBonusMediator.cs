/*
 * Shows the star count of the oldest available star-bonus buffer on the battle win bonus screen,
 * or zero stars when the service returns no buffer. Base registration runs first.
 */
using strange.extensions.mediation.impl;

namespace jalnemex.strategy.scene.userInterface
{
    public class BattleWinBonusMediator : Mediator
    {
        #region service dependencies
        
        [Inject]
        public BattleWinBonusView View { get; set; }

        [Inject]
        public jalnemex.strategy.starBonus.StarBonusService StarBonusService { get; set; }

        #endregion

        #region Register
        
        public override void OnRegister()
        {
            base.OnRegister();

            var buffer = StarBonusService.GetOldestAvailableBuffer();
            View.SetStars (buffer != null ? buffer.StarCount : 0);
        }

        #endregion
    }
}

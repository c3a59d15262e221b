using jalnemex.strategy.application;
using jalnemex.strategy.config;
using jalnemex.strategy.enemyRaid;
using jalnemex.strategy.scene.loading;
using strange.extensions.command.impl;

namespace jalnemex.strategy.application.contorller
{
    public class RegainFocusCommand : Command
    {
        [Inject]
        public ApplicationModel ApplicationModel { get; set; }

        [Inject]
        public ReloadGameSignal ReloadGameSignal { get; set; }

		[Inject]
		public Config Config{ get; set; }

		[Inject]
		public LoadEnemyRaidSignal LoadEnemyRaidSignal{ get; set; }

		[Inject]
		public jalnemex.strategy.http.RequestGetDefensesSignal RequestGetDefensesSignal{ get; set; }

        public override void Execute()
        {
            // Seconds since WaitFocusCommand stamped FocusLost; e.g. a 10-minute blur gives 600.
            double timeBlurTotalSeconds = (System.DateTime.Now - ApplicationModel.FocusLost).TotalSeconds;

            if(timeBlurTotalSeconds >= Config.General.MaxApplicationBlurTime)
            {
            }

			// Runs on every regain, whatever the blur length: the raids fetched so far are applied,
			// and those since are asked for.
			LoadEnemyRaidSignal.Dispatch();
			RequestGetDefensesSignal.Dispatch();
        }
    }
}

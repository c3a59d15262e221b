/*
 * Starts the builder work pending in the shared Selection by dispatching the matching confirmation
 * or request signal, then clears the pending work.
 */
namespace jalnemex.strategy.entity.builder {

	using obstacle;
	using services;
	using strange.extensions.command.impl;
	using strange.extensions.signal.impl;
	using wall;

	public class StartPendingEntityWorkCommand : Command {
		[Inject]
		public Selection Selection { get; set; }

		[Inject]
		public ConfirmSelectedEntityUpgradePurchaseSignal ConfirmSelectedEntityUpgradePurchaseSignal { get; set; }

		[Inject]
		public scene.homesite.ConfirmSelectedEntityPurchaseSignal ConfirmSelectedEntityPurchaseSignal { get; set; }

		[Inject]
		public ConfirmSelectedObstacleRemovalPurchaseSignal ConfirmSelectedObstacleRemovalPurchaseSignal { get; set; }

		[Inject]
		public RequestSelectedEntityInstantUpgradePurchaseSignal RequestSelectedEntityInstantUpgradePurchaseSignal { get; set; }

		[Inject]
		public UpgradeSelectedWallRowSignal UpgradeSelectedWallRowSignal { get; set; }

		public override void Execute() {
			// At most one branch fires per call. Construction, upgrade, instant upgrade, obstacle
			// removal and wall-row multi-upgrade each have their own signal, and any other value,
			// including None, dispatches nothing.
			if (this.Selection.SelectedBuilderWork == BuilderWorkType.ConstructEntity) {
				this.ConfirmSelectedEntityPurchaseSignal.Dispatch();
			} else if (this.Selection.SelectedBuilderWork == BuilderWorkType.UpgradeEntity) {
				this.ConfirmSelectedEntityUpgradePurchaseSignal.Dispatch();
			} else if (this.Selection.SelectedBuilderWork == BuilderWorkType.InstantUpgradeEntity) {
				this.RequestSelectedEntityInstantUpgradePurchaseSignal.Dispatch();
			} else if (this.Selection.SelectedBuilderWork == BuilderWorkType.RemoveObstacle) {
				this.ConfirmSelectedObstacleRemovalPurchaseSignal.Dispatch();
			} else if (this.Selection.SelectedBuilderWork == BuilderWorkType.MultiUpgrade) {
				this.UpgradeSelectedWallRowSignal.Dispatch();
			}
			// The reset runs in every case, so a repeated signal cannot start the same pending
			// work twice.
			this.Selection.SelectedBuilderWork = BuilderWorkType.None;
		}
	}
}

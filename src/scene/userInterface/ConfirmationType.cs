/*
 * Confirmation kinds, from None at 0 through DailyReset at 11, covering finish-now, upgrade,
 * purchase and stash cases.
 */
namespace jalnemex.strategy.scene.userInterface
{
	public enum ConfirmationType
	{
		None,
		BuildingFinishNow,
		TroopFinishNow,
		ResearchFinishNow,
		BuildingUpgradeNow,
		ShieldPurchase,
		SpeedUpTokenPurchase,
		ResearchInstantUpgrade,
		VipSubscriptionPurchase,
		VipPointPurchase,
		ResourceStashItem,
		DailyReset
	}
}

/*
 * View injected into UnitUpgradeStatisticPanelsMediator; it overrides SelfManaged to return false.
 */
namespace jalnemex.strategy.scene.userInterface
{
    public class ArmyGroundUnitUpgradeStatisticPanelsView : UpgradeStatisticPanelsView
    {
        public override bool SelfManaged
        {
            get { return false; }
        }
    }
}

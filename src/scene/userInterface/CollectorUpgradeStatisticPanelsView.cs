/*
 * Empty UpgradeStatisticPanelsView subclass whose own type lets the mediator inject it.
 */
namespace jalnemex.strategy.scene.userInterface
{
    public class CollectorUpgradeStatisticPanelsView : UpgradeStatisticPanelsView
    {
    }
}

/*
 * Empty UpgradeStatisticPanelsView subclass, distinct only by type for mediator injection.
 */
namespace jalnemex.strategy.scene.userInterface
{
    public class StorageUpgradeStatisticPanelsView : UpgradeStatisticPanelsView
    {
    }
}

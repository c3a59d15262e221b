/*
 * Adds nothing to UpgradeStatisticPanelsView; its own type lets the mediator inject it.
 */
namespace jalnemex.strategy.scene.userInterface
{
    public class PassiveDefenceUpgradeStatisticPanelsView : UpgradeStatisticPanelsView
    {
    }
}

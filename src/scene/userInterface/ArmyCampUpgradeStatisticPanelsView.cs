/*
 * Subclass that gives the army camp statistic mediator its own injectable view type.
 */
using UnityEngine;

namespace jalnemex.strategy.scene.userInterface
{
    public class ArmyCampUpgradeStatisticPanelsView : UpgradeStatisticPanelsView
    {
    }
}

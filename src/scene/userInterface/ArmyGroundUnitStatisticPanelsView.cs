/*
 * Empty subclass that gives ground unit statistics their own view type.
 */
namespace jalnemex.strategy.scene.userInterface
{
public class ArmyGroundUnitStatisticPanelsView : InfoStatisticPanelsView
{
}
}

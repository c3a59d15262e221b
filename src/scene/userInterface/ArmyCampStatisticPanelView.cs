/*
 * Empty subclass that gives the army camp its own statistic view type.
 */
namespace jalnemex.strategy.scene.userInterface
{
public class ArmyCampStatisticPanelView : InfoStatisticPanelsView
{
}
}

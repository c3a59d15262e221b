/*
 * Wall statistic panel view; its behaviour is inherited from InfoStatisticPanelsView.
 */
namespace jalnemex.strategy.scene.userInterface
{
    using global::strange.extensions.mediation.api;
    using global::strange.extensions.mediation.impl;
    public class WallStatisticPanelsView : InfoStatisticPanelsView
    {
        public WallStatisticPanelsView() { }
    }
}

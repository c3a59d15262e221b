/*
 * Bomb-defence statistic panel view; its behaviour is inherited from InfoStatisticPanelsView.
 */
namespace jalnemex.strategy.scene.userInterface
{
    using global::strange.extensions.mediation.api;
    using global::strange.extensions.mediation.impl;
    using UnityEngine;
    public class BombDefenceStatisticPanelsView : InfoStatisticPanelsView
    {
        public BombDefenceStatisticPanelsView() { }
    }
}

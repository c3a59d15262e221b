/*
 * Maps a list of statistic data onto a fixed, inspector-assigned set of panels by position.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Collections;

namespace jalnemex.strategy.scene.userInterface
{
    public class UpgradeStatisticPanelsView : BaseUiView
    {
        [SerializeField] private UpgradeStatisticPanel[] _statisticPanels = default;

        public void SetViewDatas(IList<UpgradeStatisticViewData> viewDatas)
        {
            // The first pass hides panels beyond the data count: with 5 panels and 3 entries,
            // panels 3 and 4 are hidden.
            for (int i = 0; i < _statisticPanels.Length; i++)
            {
                if (i < viewDatas.Count)
                {
                    continue;
                }

                UpgradeStatisticPanel panel = _statisticPanels[i];
                panel.gameObject.SetActive(false);
            }

            for (int i = 0; i < viewDatas.Count; i++)
            {
                UpgradeStatisticViewData panelModel = viewDatas[i];

                // Entries beyond the panel count are dropped. Each shown panel is activated before
                // SetViewData, because Unity cannot start its coroutine on an inactive object.
                if (this._statisticPanels.Length > i)
                {
                    UpgradeStatisticPanel panel = _statisticPanels[i];
                    panel.gameObject.SetActive(true);
                    panel.SetViewData(panelModel);
                }
            }
        }
    }
}

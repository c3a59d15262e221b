using System.Collections.Generic;
using UnityEngine;

namespace jalnemex.strategy.scene.userInterface
{
    /// <summary>
    /// The statistic rows of the info screen: one row a statistic, with its icon, text and a
    /// single bar (the current and upgraded fills are both set to the same progress).
    /// </summary>
    public class InfoStatisticPanelsView : BaseUiView
    {
        [SerializeField] private UpgradeStatisticPanel[] _statisticPanels = default;

        // Not self-managed, so its enabling reaches InfoStatisticPanelMediator each time the kept
        // info screen opens.
        public override bool SelfManaged
        {
            get { return false; }
        }

        /// <summary>
        /// Panels beyond the data count are hidden; data beyond the panel count is dropped. The
        /// entries are pooled by the caller, so only their values are read here.
        /// </summary>
        public void SetViewDatas(IList<InfoStatisticViewData> viewDatas)
        {
            for (int i = 0; i < _statisticPanels.Length; i++)
            {
                if (i < viewDatas.Count)
                {
                    continue;
                }

                _statisticPanels[i].gameObject.SetActive(false);
            }

            for (int i = 0; i < viewDatas.Count && i < _statisticPanels.Length; i++)
            {
                InfoStatisticViewData viewData = viewDatas[i];
                UpgradeStatisticPanel panel = _statisticPanels[i];
                panel.gameObject.SetActive(true);
                panel.SetIcon(viewData.SpritePath);
                panel.SetProgressCurrent(viewData.Progress);
                panel.SetProgressUpgraded(viewData.Progress);
                panel.SetText(viewData.Text);
            }
        }
    }
}

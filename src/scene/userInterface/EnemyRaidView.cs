/*
 * Exposes its buttons for the mediator to wire up and builds one RaidLogPanel row per raid entry
 * under the scroll content. Each SetViewDatas call adds new rows, and rows from earlier calls
 * remain.
 */
using System.Collections.Generic;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;

namespace jalnemex.strategy.scene.userInterface
{
    using TMPro;

    public class EnemyRaidView : View
    {
        [SerializeField] public Button CloseButton;
        [SerializeField] public Button BackgroundButton;
        [SerializeField] public Button OkButton;
        [SerializeField] public TextMeshProUGUI PlayerCups;
        [SerializeField] public RectTransform ScrollerContent;
        [SerializeField] public GameObject RaidLogPrefab;

        public void SetPlayerCups(string cupsText)
        {
            PlayerCups.text = cupsText;
        }

        public void SetViewDatas(List<RaidViewData> datas)
        {
            for (var i = 0; i < datas.Count; i++)
            {
                var data = datas[i];
                // The prefab must carry a RaidLogPanel component, because the result of
                // GetComponent is used without a check.
                var internalRaidLogPanel = Instantiate(RaidLogPrefab);
                var logPanel = internalRaidLogPanel.GetComponent<RaidLogPanel>();
                // Passing false for worldPositionStays keeps the prefab's local layout values
                // relative to the scroll content.
                logPanel.transform.SetParent(ScrollerContent, false);
                logPanel.Setup(data);
            }
        }
    }
}

/*
 * Fills a fixed serialized array of unit panels: all are hidden first, then the leading entries
 * are filled from the data in order and shown. Clicks from the filled panels are forwarded through
 * OnInfoButtonClicked.
 */
using System;
using System.Collections.Generic;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace jalnemex.strategy.scene.userInterface
{
    public class TrainingCenterUpgradeDescriptionPanelView : View
    {
        [SerializeField]
        private TrainingCenterUpgradePanel[] TroopsUnlocked;

        public Action<jalnemex.strategy.entity.EntityType> OnInfoButtonClicked;


        public void UpdateData(List<TrainingCenterUpgradePanelData> panelDatas)
        {
            // Hiding every panel first clears panels left over from an earlier call with more
            // entries.
            for (int i = 0; i < TroopsUnlocked.Length; i++)
            {
                var panel = TroopsUnlocked[i];
                panel.gameObject.active = false;
            }

            for(int i = 0; i < panelDatas.Count; i++)
            {
                var panel = TroopsUnlocked[i];
                var data = panelDatas[i];

                panel.SetTroopImage(data.TroopImage);
                panel.SetType(data.EntityType);

                panel.InfoButtonClicked += HanldeInfoButtonClicked;

                panel.gameObject.active = true;
            }
        }

        private void HanldeInfoButtonClicked(jalnemex.strategy.entity.EntityType type)
        {
            // The null check avoids invoking a field with no handler.
            if(OnInfoButtonClicked != null)
                OnInfoButtonClicked.Invoke(type);
        }
    }
}

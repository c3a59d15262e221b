/*
 * Fills a fixed pool of panel views from a header plus a list of panel data. Panels past the data
 * count are hidden and their info listeners cleared, and data past the pool size are dropped. Each
 * shown panel's info button passes its own data to OnButtonClicked.
 */
using System;
using System.Collections.Generic;
using TMPro;

namespace jalnemex.strategy.scene.userInterface
{
    public class UpgradeDescriptionUnlockPanels : BaseUiView
    {
        public TextMeshProUGUI Header;
        public Action<UnlockedEntityPanelView.ViewData> OnButtonClicked;

        public List<UnlockedEntityPanelView> UnlockPanels = new();
        public void SetViewDatas(ViewData data)
        {
            var datas = data.ViewDatas;
            Header.text = data.Header;
            // With 5 panels and 3 entries, panels 3 and 4 are hidden here.
            for (var index = 0; index < UnlockPanels.Count; index++)
            {
                if (index < datas.Count)
                    continue;

                var view = UnlockPanels[index];
                view.InfoButton.onClick.RemoveAllListeners();
                view.gameObject.SetActive(false);
            }
            
            for (var index = 0; index < datas.Count; index++)
            {
                var viewData = datas[index];
                // Entries beyond the pool are skipped; no panels are created.
                if (UnlockPanels.Count <= index)
                    break;
                
                var view = UnlockPanels[index];
                view.gameObject.SetActive(true);
                view.SetViewData(viewData);
                // Clearing first stops a reused panel from also firing callbacks added by earlier
                // calls.
                view.InfoButton.onClick.RemoveAllListeners();
                // The lambda captures this iteration's struct copy, so each button reports its own
                // entry; OnButtonClicked must be assigned before a click because it is invoked
                // directly.
                view.InfoButton.onClick.AddListener(() => OnButtonClicked(viewData));
            }
        }
            
        public class ViewData
        {
            public string Header;
            public List<UnlockedEntityPanelView.ViewData> ViewDatas;
        }
    }
}

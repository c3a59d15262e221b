/*
 * Tabbed item shop view. Panels lists each tab button with its type, label, content panel and fill
 * background. Enabling creates one click listener per panel that calls SetViewData with that
 * panel's type. Disabling removes exactly those listeners and clears the inventory objects.
 * SetViewData is also called from outside. It raises OnButtonClicked after hiding the other tabs
 * and before showing the chosen one, so a subscriber can fill the description area in that window.
 */
using System;
using jalnemex.core.ui;
using jalnemex.strategy.playerStash;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace jalnemex.strategy.scene.userInterface
{
    public class ItemShopView : strange.extensions.mediation.impl.View
    {
        [Serializable]
        public struct PanelType
        {
            [SerializeField]
            public Button TabButton;
            [SerializeField]
            public ItemShopTabType Type;
            [SerializeField]
            public TextMeshProUGUI Text;
            [SerializeField]
            public GameObject Panel;
            [SerializeField]        
            public GameObject FillBackground;
        }
        
        [SerializeField]
        public PanelType[] Panels;
        [SerializeField]
        public Button CloseButton;
        [SerializeField]
        public Button BackgroundButton;
        [SerializeField]
        public TextMeshProUGUI Description;
        [SerializeField]
        public GameObject AdditionalDescriptionPanel;
        [SerializeField]
        public TextMeshProUGUI ProductionPerHour;
        [SerializeField]
        public TextMeshProUGUI MaxStorage;
        [SerializeField]
        public ResourceInventoryView InventoryView;
        
        [SerializeField]
        public Color ActiveColor;
        [SerializeField]
        public Color InactiveColor;

        public event Action<ItemShopTabType> OnButtonClicked;

        /// <summary>
        /// Kept so OnDisable can remove the same delegate instances that OnEnable added; a fresh
        /// lambda would not match.
        /// </summary>
        private UnityAction[] _tabListeners;

        private void Awake()
        {
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            _tabListeners = new UnityAction[Panels.Length];
            for (int i = 0; i < Panels.Length; i++)
            {
                // The struct is copied on each iteration, so each lambda captures its own panel
                // and type rather than the last one.
                PanelType panel = Panels[i];
                _tabListeners[i] = () => { SetViewData(panel.Type); };
                panel.TabButton.onClick.AddListener(_tabListeners[i]);
            }
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            
            for (int i = 0; i < Panels.Length; i++)
            {
                PanelType panel = Panels[i];
                // Guards against a disable with no recorded listeners, or a Panels array that grew
                // since enable.
                if (_tabListeners != null && i < _tabListeners.Length)
                {
                    panel.TabButton.onClick.RemoveListener(_tabListeners[i]);
                }
            }
            _tabListeners = null;
            
            InventoryView.RemoveObjects();
        }

        public void SetViewData(ItemShopTabType tabType)
        {
            for (int i = 0; i < Panels.Length; i++)
            {
                PanelType panel = Panels[i];
                if(panel.Type != tabType)
                {
                    panel.Text.color = InactiveColor;
                    panel.FillBackground.TrySetActive(false);
                    panel.Panel.TrySetActive(false);
                }
            }

            // Hidden before the event, so the extra panel shows again for the new tab only if a
            // subscriber calls SetCurrency.
            AdditionalDescriptionPanel.TrySetActive(false);
            OnButtonClicked?.Invoke(tabType);

            // Activation comes last. A type matching no panel leaves every tab hidden and grey,
            // and several panels of one type are all activated.
            for (int i = 0; i < Panels.Length; i++)
            {
                PanelType panel = Panels[i];
                if(panel.Type == tabType)
                {
                    panel.Text.color = ActiveColor;
                    panel.FillBackground.TrySetActive(true);
                    panel.Panel.TrySetActive(true);
                }
            }
        }

        public void SetDescription(string text)
        {
            Description.text = text;
        }

        public void SetCurrency(string maxAmount, string productionPerHour)
        {
            // Showing the extra panel here undoes the hiding done in SetViewData.
            AdditionalDescriptionPanel.SetActive(true);
            MaxStorage.text = maxAmount;
            ProductionPerHour.text = productionPerHour;
        }
    }
}

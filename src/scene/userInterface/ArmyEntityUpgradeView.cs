/*
 * Holds the widgets of the unit upgrade popup. It turns Unity button clicks into plain C# events
 * and exposes setters that the mediator calls once to fill texts, icons, colors and panel
 * visibility. Listeners are added in OnEnable and removed in OnDisable using the same methods.
 * Some setters write the same widgets, so call order matters. The price color from
 * SetUpgradePriceCanAfford survives only if SetUpgradeButtonInteractable later runs with true.
 * SetLevelMaxReached must follow the price setters to clear their text.
 */
using System;
using jalnemex.core.collections;
using jalnemex.core.repositories;
using jalnemex.strategy.entity;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace jalnemex.strategy.scene.userInterface
{
    public class ArmyEntityUpgradeView: SoundView
    {
        public event Action CloseButtonClicked;
        public event Action BackButtonClicked;
        [Header("Buttons")]
        [SerializeField] private Button _closeButton;
        [SerializeField] private Button _backButton;
        /// <summary>
        /// The background button closes the popup the same way the close button does; both raise
        /// CloseButtonClicked.
        /// </summary>
        [SerializeField] private Button _backgroundButton;
        [SerializeField] private Button _upgradeButton;
        [SerializeField] private Button _finishButton;
        [SerializeField] private GameObject _freeFinishPanel;
        [SerializeField] private Button _speedUpButton;
        [SerializeField] private Button _instantButton;

        
        [Header("Data Fields")]
        [SerializeField] private TextMeshProUGUI _entityHeaderText;
        [SerializeField] private TextMeshProUGUI powerAmount;
        [SerializeField] private UpgradeTimePanel upgradeTimePanel;

        [SerializeField] private TextMeshProUGUI _upgradeCurrencyPrice;
        [SerializeField] private Image _upgradeCurrencyIcon;
        [SerializeField] private TextMeshProUGUI _instantCurrencyPrice;
        [SerializeField] private TextMeshProUGUI _finishNowCurrencyPrice;
        [SerializeField] private TextMeshProUGUI _warningText;
        [SerializeField] private Image _instantCurrencyIcon;

        [Header("Buy button backgrounds")]
        [SerializeField] private Transform _activeBackground;
        [SerializeField] private Transform _inactiveBackground;
        [SerializeField] private TextMeshProUGUI _researchButtonTitle;
        [SerializeField] private Image _researchIcon;
        [SerializeField] private Sprite _researchActive;
        [SerializeField] private Sprite _researchInactive;
        [Header("Instant button backgrounds")]
        [SerializeField] private Transform _activeInstantBackground;
        [SerializeField] private Transform _inactiveInstantBackground;
        [SerializeField] private TextMeshProUGUI _instantButtonTitle;
        [SerializeField] private Image _instantIcon;
        [SerializeField] private Sprite _instantActive;
        [SerializeField] private Sprite _instantInactive;

        
        [Header("Other transforms")]
        [SerializeField] private Transform _statisticPanelsParent;
        [SerializeField] private Transform _descriptionPanelsParent;
        [SerializeField] private Transform _imagePanelsParent;
        [SerializeField] private Transform _normalResearchPanel;
        [SerializeField] private Transform _inProgressResearchPanel;

        [Header("Colors")]        
        [SerializeField] private Color _notEnoughFunds;
        [SerializeField] private Color _inactiveColor;
        [SerializeField] private Color _activeColor;


        /// <summary>
        /// Each AddListener here has a matching RemoveListener in OnDisable; without that pairing,
        /// every enable would stack another handler and a click would raise its event several
        /// times.
        /// </summary>
        protected override void OnEnable()
        {
            base.OnEnable();
            _closeButton.onClick.AddListener(OnCloseButtonClicked);
            _backButton.onClick.AddListener(OnBackButtonClicked);
            _backgroundButton.onClick.AddListener(OnCloseButtonClicked);
            _upgradeButton.onClick.AddListener(OnUpgradeButtonClicked);
            _instantButton.onClick.AddListener(OnInstantUpgradeButtonClicked);
            _finishButton.onClick.AddListener(OnFinishButtonClicked);
            _speedUpButton.onClick.AddListener(OnSpeedUpButtonClicked);
        }

        void OnDisable()
        {
            _closeButton.onClick.RemoveListener(OnCloseButtonClicked);
            _backButton.onClick.RemoveListener(OnBackButtonClicked);
            _backgroundButton.onClick.RemoveListener(OnCloseButtonClicked);
            _upgradeButton.onClick.RemoveListener(OnUpgradeButtonClicked);
            _instantButton.onClick.RemoveListener(OnInstantUpgradeButtonClicked);
            _finishButton.onClick.RemoveListener(OnFinishButtonClicked);
            _speedUpButton.onClick.RemoveListener(OnSpeedUpButtonClicked);
        }

        private void OnCloseButtonClicked()
        {
            // Each raiser checks for subscribers first, because invoking an event with none
            // throws.
            if (CloseButtonClicked != null)
            {
                CloseButtonClicked();
            }
        }

        private void OnBackButtonClicked()
        {
            if (BackButtonClicked != null)
            {
                BackButtonClicked();
            }
        }

        public event Action UpgradeButtonClicked;
        public event Action InstantButtonClicked;
        public event Action FinishButtonClicked;
        public event Action SpeedUpButtonClicked;

        void OnUpgradeButtonClicked()
        {
            if (UpgradeButtonClicked != null)
            {
                UpgradeButtonClicked();
            }
        }
        
        void OnInstantUpgradeButtonClicked()
        {
            if (InstantButtonClicked != null)
            {
                InstantButtonClicked();
            }
        }
        
        void OnFinishButtonClicked()
        {
            if (FinishButtonClicked != null)
            {
                FinishButtonClicked();
            }
        }

        void OnSpeedUpButtonClicked()
        {
            if (SpeedUpButtonClicked != null)
            {
                SpeedUpButtonClicked();
            }
        }

        /// <summary>
        /// The free-finish panel and the speed-up button are mutually exclusive: one is shown
        /// exactly when the other is hidden.
        /// </summary>
        internal void SetFreeFinishActive(bool state)
        {
            _freeFinishPanel.SetActive(state);
            _speedUpButton.gameObject.SetActive(!state);
        }

        internal void SetHeader(string name)
        {
            this._entityHeaderText.text = name;
        }

        internal void SetHeader(string format, int level)
        {
            this._entityHeaderText.text = string.Format(format, level);
        }

        internal void SetPower(int power)
        {
            // Prefixes a plus sign, so a power of 1500 appears as "+" followed by 1500 formatted
            // by ToSpaceString.
            this.powerAmount.text = string.Format($"+{power.ToSpaceString()}");
        }

        internal void LoadStatisticsPrefabPanel(string prefabPath)
        {
            LoadPrefabPanel(prefabPath, _statisticPanelsParent);
        }

        internal void LoadDescriptionPrefabPanel(string prefabPath)
        {
            LoadPrefabPanel(prefabPath, _descriptionPanelsParent);
        }

        internal void LoadImagePrefabPanel(string prefabPath)
        {
            LoadPrefabPanel(prefabPath, _imagePanelsParent);
        }

        /// <summary>
        /// Loads a prefab from Resources by path and adds an instance under the given parent; a
        /// path that resolves to nothing adds nothing. Each call adds another instance and removes
        /// none of the earlier ones.
        /// </summary>
        private void LoadPrefabPanel(string prefabPath, Transform parent)
        {
            Debug.Log($"prefabPath {prefabPath}");
            GameObject oldPanel = Resources.Load<GameObject>(prefabPath);

            if (oldPanel != null)
            {
                GameObject panel = GameObject.Instantiate<GameObject>(oldPanel);
                // SetParent keeps the world position by default, so local position and scale are
                // copied from the prefab afterwards to place the instance relative to its new
                // parent.
                panel.transform.SetParent(parent);
                panel.transform.localPosition = oldPanel.transform.localPosition;
                panel.transform.localScale = oldPanel.transform.localScale;
            }
        }

        internal void SetUpgradeCurrency(Sprite sprite)
        {
            this._upgradeCurrencyIcon.sprite = sprite;
        }

        internal void SetInstantUpgradeCurrency(Sprite sprite)
        {
            this._instantCurrencyIcon.sprite = sprite;
        }

        internal void SetFinishNowPrice(int finishPrice)
        {
            this._finishNowCurrencyPrice.text = finishPrice.ToSpaceString();
        }

        internal void SetUpgradePrice(int entityUpgradePrice)
        {
            this._upgradeCurrencyPrice.text = entityUpgradePrice.ToSpaceString();
        }

        internal void SetInstantUpgradePrice(int instantUpgradePrice)
        {
            this._instantCurrencyPrice.text = instantUpgradePrice.ToSpaceString();
        }

        internal void SetLevelMaxReached(bool entityLevelMaxReached)
        {
            // Only true changes anything, emptying both price texts; false leaves whatever the
            // price setters wrote.
            if (entityLevelMaxReached)
            {
                this._upgradeCurrencyPrice.text = string.Empty;
                this._instantCurrencyPrice.text = string.Empty;
            }
        }

        internal void SetUpgradePriceCanAfford(bool state)
        {
            _upgradeCurrencyPrice.color = state ? _activeColor : _notEnoughFunds;
        }

        internal void SetUpgradeButtonInteractable(bool state)
        {
            _activeBackground.gameObject.SetActive(state);
            _inactiveBackground.gameObject.SetActive(!state);
            // When active, the current color, normally set just before by
            // SetUpgradePriceCanAfford, is kept. When inactive it is replaced by the inactive
            // color regardless of affordability.
            _upgradeCurrencyPrice.color = state ? _upgradeCurrencyPrice.color : _inactiveColor;
            _researchButtonTitle.color = state ? _activeColor : _inactiveColor;
            _researchIcon.sprite = state ? _researchActive : _researchInactive ;
        }

        internal void SetInstantUpgradeButtonInteractable(bool state)
        {
            _activeInstantBackground.gameObject.SetActive(state);
            _inactiveInstantBackground.gameObject.SetActive(!state);
            // Unlike the upgrade price, the instant price color ignores affordability and depends
            // only on the state.
            _instantCurrencyPrice.color = state ? _activeColor : _inactiveColor;
            _instantButtonTitle.color = state ? _activeColor : _inactiveColor;
            _instantIcon.sprite = state ? _instantActive : _instantInactive ;
        }

        /// <summary>
        /// The texts arrive already formatted; the mediator passes the configured duration first
        /// and the reduced duration second.
        /// </summary>
        public void SetUpgradeTimeValues(string originalTime, string realTime)
        {
            this.upgradeTimePanel.SetOriginalTimeText(originalTime);
            this.upgradeTimePanel.SetRealTimeText(realTime);
        }

        internal void SetWarningText(string text)
        {
            this._warningText.text = text;
        }

        /// <summary>
        /// Swaps the normal research panel for the in-progress panel, so exactly one of them is
        /// active.
        /// </summary>
        internal void SetResearchInProgress(bool state)
        {
            _normalResearchPanel.gameObject.SetActive(!state);
            _inProgressResearchPanel.gameObject.SetActive(state);
        }

        internal void SetUpgradeTimeTitles(
            string originalTimeTitle
            , string realTimeTitle
            , string upgradeTimeTitle
            , bool displayBoth)
        {
            // When displayBoth is false, the original-time row is hidden and the remaining row
            // gets the generic upgrade-time title instead of the real-time title, so only one time
            // is labeled.
            this.upgradeTimePanel.SetOriginalTimeTitle(originalTimeTitle);
            this.upgradeTimePanel.SetRealTimeTitle(displayBoth ? realTimeTitle : upgradeTimeTitle);

            this.upgradeTimePanel.SetOriginalTimeActive(displayBoth);
        }
    }
}

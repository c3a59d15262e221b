/*
 * Draws the entity upgrade window and turns its button clicks into the CloseButtonClicked,
 * UpgradeButtonClicked and InstantButtonClicked events. SetViewData is the main entry: in one pass
 * it applies a ViewData to the texts, button states, colors, the UpgradeTimePanel and the
 * visibility of the statistic, unlock and info panels. The smaller setters each change one part,
 * and any called after SetViewData override what it wrote. Button listeners are attached on enable
 * and detached on disable.
 */
using System;
using jalnemex.strategy.entity;
using jalnemex.strategy.scene;
using jalnemex.strategy.scene.userInterface;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace jalnemex.strategy.scene.userInterface
{
    public class EntityUpgradeView : BaseUiView
    {
        /// <summary>
        /// Each active/inactive background pair is switched by SetButtonsInteractable, which shows
        /// exactly one of the two.
        /// </summary>
        [Header("Instant button backgrounds")]
        [SerializeField] private Transform _activeInstantBackground;
        [SerializeField] private Transform _inactiveInstantBackground;


        [SerializeField] private Button            _instantButton;
        [SerializeField] private Image             _instantCurrencyIcon;
        [SerializeField] private Image             _instantIcon;
        [SerializeField] private Sprite            _instantActiveSprite;
        [SerializeField] private Sprite            _instantInactiveSprite;
        [SerializeField] private TextMeshProUGUI   _instantCurrencyPrice;
        [SerializeField] private Transform         _statisticPanelsParent;
        [SerializeField] private Transform         activeButtonImage;
        [SerializeField] private Button            backgroundButton;
        [SerializeField] private Button            closeButton;
        [SerializeField] private Image             CurrencyIcon;
        [SerializeField] private Image             entityImage;
        [SerializeField] private TextMeshProUGUI   entityName;
        [SerializeField] private TextMeshProUGUI   headerText;
        [SerializeField] private Transform         inactiveButtonImage;
        [SerializeField] private TextMeshProUGUI   noteText;
        [SerializeField] private TextMeshProUGUI   powerAmount;
        [SerializeField] private TextMeshProUGUI   savedAmount;
        [SerializeField] private TextMeshProUGUI   instantText;
        [SerializeField] private Button            upgradeButton;
        [SerializeField] private TextMeshProUGUI   upgradeButtonText;
        [SerializeField] private UpgradeTimePanel  upgradeTimePanel;

        /// <summary>
        /// _warningColor marks the note and an unaffordable price. _inactiveColor marks blocked
        /// states, _activeColor usable ones, and _savedColor the saved percentage while an upgrade
        /// is possible.
        /// </summary>
        [Header("Colors")] [SerializeField] private Color _inactiveColor;
        [SerializeField]                    private Color _activeColor;
        [SerializeField]                    private Color _warningColor;
        [SerializeField]                    private Color _savedColor;

        public UpgradeStatisticPanelsView StatisticPanels;

        public UpgradeDescriptionUnlockPanels UnlockPanels;

        public BaseDescriptionPanelView InfoPanels;

        public event Action CloseButtonClicked;
        public event Action UpgradeButtonClicked;
        public event Action InstantButtonClicked;


        protected override void OnEnable()
        {
            // closeButton and backgroundButton share one handler, so clicking either raises
            // CloseButtonClicked.
            closeButton.onClick.AddListener(OnCloseButtonClicked);
            backgroundButton.onClick.AddListener(OnCloseButtonClicked);
            upgradeButton.onClick.AddListener(OnUpgradeButtonClicked);
            _instantButton.onClick.AddListener(OnInstantUpgradeButtonClicked);
        }

        private void OnDisable()
        {
            closeButton.onClick.RemoveListener(OnCloseButtonClicked);
            backgroundButton.onClick.RemoveListener(OnCloseButtonClicked);
            upgradeButton.onClick.RemoveListener(OnUpgradeButtonClicked);
            _instantButton.onClick.RemoveListener(OnInstantUpgradeButtonClicked);
        }

        private void OnCloseButtonClicked()
        {
            // The event is raised only when something has subscribed, which avoids invoking a null
            // delegate.
            if (CloseButtonClicked != null)
            {
                CloseButtonClicked.Invoke();
            }
        }

        private void OnUpgradeButtonClicked()
        {
            if (UpgradeButtonClicked != null)
            {
                UpgradeButtonClicked.Invoke();
            }
        }

        private void OnInstantUpgradeButtonClicked()
        {
            if (InstantButtonClicked != null)
            {
                InstantButtonClicked.Invoke();
            }
        }

        internal void SetHeader(string format, int level)
        {
            headerText.text = string.Format(format, level);
        }

        internal void SetHeader(string name)
        {
            headerText.text = name;
        }

        internal void SetEntityName(string name)
        {
            entityName.text = name;
        }

        internal void SetPower(int power)
        {
            powerAmount.text = $"+{power}";
        }

        internal void SetUpgradeCurrency(Sprite currencyIcon)
        {
            CurrencyIcon.sprite = currencyIcon;
        }

        internal void SetUpgradePrice(int entityUpgradePrice)
        {
            upgradeButtonText.text = entityUpgradePrice.ToSpaceString();
        }

        public void SetUpgradeTimeValues(string originalTime, string realTime)
        {
            upgradeTimePanel.SetOriginalTimeText(originalTime);
            upgradeTimePanel.SetRealTimeText(realTime);
        }


        /// <summary>
        /// With displayBoth false, the real-time label takes the plain upgrade-time title and the
        /// original-time group is hidden, so only one time is shown.
        /// </summary>
        internal void SetUpgradeTimeTitles(string originalTimeTitle, string realTimeTitle, string upgradeTimeTitle, bool displayBoth)
        {
            upgradeTimePanel.SetOriginalTimeTitle(originalTimeTitle);
            upgradeTimePanel.SetRealTimeTitle(displayBoth ? realTimeTitle : upgradeTimeTitle);
            upgradeTimePanel.SetOriginalTimeActive(displayBoth);
        }

        public void SetViewData(ViewData viewData)
        {
            headerText.text = viewData.Header;
            entityName.text = viewData.EntityName;
            powerAmount.text = viewData.Power;
            upgradeButtonText.text = viewData.EntityUpgradePrice;
            _instantCurrencyPrice.text = viewData.InstantUpgradePrice;
            // The interactable flag is written twice. SetButtonsInteractable also requires
            // UpgradePriceActive, so a failed headquarters check disables both buttons even below
            // max level.
            upgradeButton.interactable = ! viewData.LevelMaxReached;
            SetButtonsInteractable(!viewData.LevelMaxReached && viewData.UpgradePriceActive);
            SetSavedAmountText(viewData.SavedAmount, viewData.UpgradePriceActive);

            // CanUpgradePrice is checked first for the warning color. UpgradePriceActive then
            // chooses between the inactive and active colors.
            SetUpgradePriceColor(viewData.CanUpgradePrice, viewData.UpgradePriceActive);

            upgradeTimePanel.SetOriginalTimeText(viewData.UpgradeTimeOriginalTime);
            upgradeTimePanel.SetRealTimeText(viewData.UpgradeTimeRealTime);
            
            upgradeTimePanel.SetOriginalTimeTitle(viewData.SetUpgradeTimeTitleOriginal);
            // When the original-time line is visible, the second line is titled as real time.
            // Otherwise it carries the plain upgrade-time title.
            upgradeTimePanel.SetRealTimeTitle(viewData.UpgradeTimeOriginalTimeActive
                ? viewData.SetUpgradeTimeTitleReal
                : viewData.SetUpgradeTimeTitleUpgrade);
            upgradeTimePanel.SetOriginalTimeActive(viewData.UpgradeTimeOriginalTimeActive);

            noteText.text = viewData.WarningNote;
            // The note always uses the warning color. An empty WarningNote simply shows nothing.
            noteText.color = _warningColor;

            // Each extra panel follows its flag. A flag left unset in ViewData is false and hides
            // its panel.
            StatisticPanels.gameObject.SetActive(viewData.StatisticPanelEnabled);
            UnlockPanels.gameObject.SetActive(viewData.UnlockPanelEnabled);
            InfoPanels.gameObject.SetActive(viewData.InfoPanelEnabled);
        }
        
        /// <summary>
        /// The price color is chosen in order: warning if not affordable, inactive if affordable
        /// but blocked, active otherwise. The instant price, label and icon ignore affordability
        /// and follow only canUpgrade.
        /// </summary>
        internal void SetUpgradePriceColor(bool canAfford, bool canUpgrade)
        {
            if (!canAfford)
            {
                upgradeButtonText.color = _warningColor;
            }
            else if(!canUpgrade)
            {
                upgradeButtonText.color = _inactiveColor;
            }
            else
            {
                upgradeButtonText.color = _activeColor;
            }

            _instantCurrencyPrice.color = canUpgrade ? _activeColor : _inactiveColor;
            instantText.color = canUpgrade ? _activeColor : _inactiveColor;
            _instantIcon.sprite = canUpgrade ? _instantActiveSprite : _instantInactiveSprite;
        }

        internal void SetLevelMaxReached(bool entityLevelMaxReached)
        {
            // At max level the price text is cleared and not restored here. A later
            // SetUpgradePrice or SetViewData writes a value back.
            upgradeButton.interactable = !entityLevelMaxReached;
            if (entityLevelMaxReached)
            {
                upgradeButtonText.text = string.Empty;
            }
        }

        internal void SetEntityIcon(string spritePath)
        {
            Debug.Log(spritePath);
            // Resources.Load needs a path relative to a Resources folder, without extension. An
            // unknown path returns null, which leaves the image with no sprite.
            var sprite = Resources.Load<Sprite>(spritePath);
            entityImage.sprite = sprite;
        }

        internal void SetWarningNote(string format, int requiredLevel)
        {
            noteText.text = string.Format(format, requiredLevel);
            noteText.color = _warningColor;
        }

        internal void SetSavedAmountText(int percentage, bool canUpgrade)
        {
            // The label is hidden when the percentage is 0, but its text and color are still
            // updated.
            savedAmount.gameObject.SetActive(percentage != 0);
            savedAmount.text = $"{percentage}% Saved";
            savedAmount.color = canUpgrade ? _savedColor : _inactiveColor;
        }

        internal void SetEmptyNote()
        {
            noteText.text = string.Empty;
        }

        internal void SetInstantUpgradeCurrency(Sprite sprite)
        {
            _instantCurrencyIcon.sprite = sprite;
        }

        internal void SetInstantUpgradePrice(int instantUpgradePrice)
        {
            _instantCurrencyPrice.text = instantUpgradePrice.ToSpaceString();
        }
        
        /// <summary>
        /// Both buttons and both background pairs switch together. Exactly one image of each
        /// active/inactive pair stays visible.
        /// </summary>
        internal void SetButtonsInteractable(bool isInteractable)
        {
            upgradeButton.interactable = isInteractable;
            _instantButton.interactable = isInteractable;
            activeButtonImage.gameObject.SetActive(isInteractable);
            inactiveButtonImage.gameObject.SetActive(!isInteractable);
            _activeInstantBackground.gameObject.SetActive(isInteractable);
            _inactiveInstantBackground.gameObject.SetActive(!isInteractable);
        }

        /// <summary>
        /// The SetUpgradeTimeTitle fields hold title strings, not setters.
        /// UpgradeTimeOriginalTimeActive decides whether SetUpgradeTimeTitleReal or
        /// SetUpgradeTimeTitleUpgrade labels the second time.
        /// </summary>
        public class ViewData
        {
            public string Header;
            public string EntityName;
            public string Power;
            public int SavedAmount;
            public string EntityUpgradePrice;

            public bool CanUpgradePrice;
            public bool UpgradePriceActive;

            public string UpgradeTimeOriginalTime;
            public string UpgradeTimeRealTime;

            public string SetUpgradeTimeTitleOriginal;
            public string SetUpgradeTimeTitleReal;
            public string SetUpgradeTimeTitleUpgrade;
            public bool UpgradeTimeOriginalTimeActive;

            public bool LevelMaxReached;

            public string WarningNote;

            public string InstantUpgradePrice;

            public bool ButtonsInteractable;

            public bool StatisticPanelEnabled;

            public bool UnlockPanelEnabled;

            public bool InfoPanelEnabled;
        }
    }
}

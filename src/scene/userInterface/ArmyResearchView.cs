/*
 * Unity UI panel for army research: it shows one troop panel per entry in a list of ViewData and
 * switches between an idle panel and a research progress panel. OnEnable wires the button and
 * troop clicks and OnDisable unwires them, and each click is raised again as a C# event only when
 * that event has a subscriber. The remaining methods only write text, sprites and active states on
 * the serialized objects.
 */
using System;
using System.Collections.Generic;
using jalnemex.core.extensions;
using jalnemex.strategy.entity;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace jalnemex.strategy.scene.userInterface
{
    public class ArmyResearchView : SoundView
    {
        [SerializeField] private ArmyEntityUpgradableItem[] _troopPanels = default;
        [SerializeField] private Button _closeButton = default;
        [SerializeField] private Button _backButton = default;
        [SerializeField] private Button _backgroundButton = default;
        [SerializeField] private Button _finishNowButton = default;
        [SerializeField] private GameObject _freeFinishPanel = default;
        [SerializeField] private Button _speedUpButton = default;
        [SerializeField] private Transform _upgradePanel = default;
        [SerializeField] private Transform _idlePanel = default;
        [SerializeField] private TextMeshProUGUI _header = default;
        [SerializeField] private TextMeshProUGUI _finishPriceText = default;
        [SerializeField] private TextMeshProUGUI _researchingEntityText = default;
        [SerializeField] private TextMeshProUGUI _timeLeftText = default;
        [SerializeField] private Image _entityImage = default;

        public event Action<EntityType> ArmyEntityClicked;
        public event Action CloseButtonClicked;
        public event Action BackButtonClicked;
        public event Action FinishNowButtonClicked;
        public event Action SpeedUpButtonClicked;

        /// <summary>
        /// Panels are matched to entries by index: panels past the end of the list are hidden and
        /// each remaining panel is initialized from its entry, so the list should hold no more
        /// entries than there are panels. With 6 panels and 4 entries, panels 0 to 3 show and
        /// panels 4 and 5 are hidden.
        /// </summary>
        public void SetViewData(List<ArmyResearchView.ViewData> datas)
        {
            for (int i = 0; i < _troopPanels.Length; i++)
            {
                ArmyEntityUpgradableItem item = _troopPanels[i];
                item.gameObject.SetActive(i < datas.Count);
            }

            for (int i = 0; i < datas.Count; i++)
            {
                ViewData data = datas[i];
                ArmyEntityUpgradableItem item = _troopPanels[i];
                item.Initialize(data);
            }
        }

        /// <summary>
        /// The background button goes to the same handler as the close button, so tapping outside
        /// the panel closes the screen. Every troop panel's click goes through one shared handler
        /// that raises ArmyEntityClicked.
        /// </summary>
        protected override void OnEnable()
        {
            base.OnEnable();
            _closeButton.onClick.AddListener(OnCloseButtonClicked);
            _backButton.onClick.AddListener(OnBackButtonClicked);
            _backgroundButton.onClick.AddListener(OnCloseButtonClicked);
            _finishNowButton.onClick.AddListener(OnFinishNowButtonClicked);
            _speedUpButton.onClick.AddListener(OnSpeedUpButtonClicked);
            for (int i = 0; i < _troopPanels.Length; i++)
            {
                _troopPanels[i].TroopButtonClicked += HandleTroopButtonClicked;
            }
        }

        /// <summary>
        /// Removes exactly what OnEnable added, so enabling the view again does not register a
        /// second copy of each listener.
        /// </summary>
        private void OnDisable()
        {
            _closeButton.onClick.RemoveListener(OnCloseButtonClicked);
            _backButton.onClick.RemoveListener(OnBackButtonClicked);
            _backgroundButton.onClick.RemoveListener(OnCloseButtonClicked);
            _finishNowButton.onClick.RemoveListener(OnFinishNowButtonClicked);
            _speedUpButton.onClick.RemoveListener(OnSpeedUpButtonClicked);
            for (int i = 0; i < _troopPanels.Length; i++)
            {
                _troopPanels[i].TroopButtonClicked -= HandleTroopButtonClicked;
            }
        }

        private void HandleTroopButtonClicked(EntityType entityType)
        {
            if (ArmyEntityClicked != null)
                ArmyEntityClicked(entityType);
        }

        private void OnCloseButtonClicked()
        {
            if (CloseButtonClicked != null)
                CloseButtonClicked();
        }

        private void OnBackButtonClicked()
        {
            if (BackButtonClicked != null)
                BackButtonClicked();
        }

        private void OnFinishNowButtonClicked()
        {
            if (FinishNowButtonClicked != null)
                FinishNowButtonClicked();
        }

        private void OnSpeedUpButtonClicked()
        {
            if (SpeedUpButtonClicked != null)
                SpeedUpButtonClicked();
        }

        /// <summary>
        /// id is used directly as an index into the troop panels, so it must lie within the panel
        /// array.
        /// </summary>
        internal void UpdateArmyEntityLevel(int id, int level)
        {
            _troopPanels[id].UpdateLevelText(level);
        }

        internal void SetHeader(string name)
        {
            _header.text = name;
        }

        /// <summary>
        /// The free-finish panel and the speed-up button are always set opposite, so exactly one of
        /// the two is visible.
        /// </summary>
        internal void SetFreeFinishActive(bool state)
        {
            _freeFinishPanel.SetActive(state);
            _speedUpButton.gameObject.SetActive(!state);
        }

        internal void SetFinishNowPrice(int entityFinishPrice)
        {
            _finishPriceText.text = entityFinishPrice.ToSpaceString();
        }

        /// <summary>
        /// Switches to the progress panel first, then fills in the price, the time and the entity
        /// text.
        /// </summary>
        internal void InitializeResearch(int price, string entity, string timeText, Sprite sprite)
        {
            UpgradeScreenEnabled(true);
            SetFinishNowPrice(price);
            UpdateResearchTimeLeftText(timeText);
            _researchingEntityText.text = entity;
        }

        public void UpdateResearchTimeLeftText(string timeText)
        {
            _timeLeftText.text = timeText;
        }

        /// <summary>
        /// Keeps the idle and progress panels mutually exclusive: true shows the progress panel,
        /// false shows the idle panel.
        /// </summary>
        internal void UpgradeScreenEnabled(bool state)
        {
            _idlePanel.gameObject.SetActive(!state);
            _upgradePanel.gameObject.SetActive(state);
        }

        internal void SetUpgradingEntityIcon(Sprite sprite)
        {
            _entityImage.sprite = sprite;
        }

        /// <summary>
        /// Rebuilds the troop panels from fresh data and returns to the idle panel.
        /// </summary>
        public void ArmyEntityUpgraded(List<ArmyResearchView.ViewData> datas)
        {
            SetViewData(datas);
            UpgradeScreenEnabled(false);
        }

        /// <summary>
        /// Display data for one troop panel; a locked entry carries level 0 and price -1, and its
        /// other flags keep their default of false.
        /// </summary>
        public class ViewData
        {
            public EntityType Type;
            public int Level;
            public int Price;
            public Sprite CurrencyIcon;
            public int LevelRequired;
            public bool IsAffordable;
            public bool Upgradable;
            public bool LevelMaxed;
            public bool NotInProgress;
            public bool Locked;
            public Sprite EntityIcon;
        }
    }
}

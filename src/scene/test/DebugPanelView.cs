/*
 * Turns each serialized debug button's click into a parameterless C# event, so the mediator
 * subscribes to events rather than to Unity buttons. It also exposes toggle methods that flip the
 * active state of the content and panel objects. Listeners are added in OnEnable and removed in
 * OnDisable, so a disabled panel raises nothing and re-enabling never registers a click twice. The
 * public buttons are not wired here; the mediator attaches to them itself.
 */
using System;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;

namespace jalnemex.strategy.scene.test
{
    /// <summary>
    /// The main debug panel: its scene and panel buttons become plain events for the mediator, and
    /// it shows or hides its content and the server, data input and battle log panels.
    /// </summary>
    public class DebugPanelView : View
    {
        /// <summary>
        /// Each event fires with no arguments; with no subscriber, the null-conditional invoke
        /// makes a click a no-op.
        /// </summary>
        public event Action CloseButtonClicked;
        public event Action OpenSinglePlayerBattleSiteButtonClicked;
        public event Action OpenBattleSiteButtonClicked;
        public event Action OpenHomeSiteButtonClicked;
        public event Action ServerTestPanelButtonClicked;
        public event Action DataInputPanelButtonClicked;
        public event Action BattleLogPanelButtonClicked;
        public event Action EditLayoutButtonClicked;

        // The mediator listens on these buttons directly.
        public Button ReloadButton;
        public Button ResetButton;
        public Button SpecialOffersButton;
        public Button AllianceTest;
        public Button ChatTest;
        public Button ToggleAnimationUpdate;

        /// <summary>
        /// These must be assigned in the Unity inspector, since OnEnable and OnDisable dereference
        /// every one of them without a check.
        /// </summary>
        [SerializeField] private Button _closeButton;
        [SerializeField] private Button _openSinglePlayerBattleSiteButton;
        [SerializeField] private Button _openBattleSiteButton;
        [SerializeField] private Button _openHomeSiteButton;
        [SerializeField] private Button _serverTestPanelButton;
        [SerializeField] private Button _dataInputPanelButton;
        [SerializeField] private Button _battleLogPanelButton;
        [SerializeField] private Button _editLayoutButton;

        /// <summary>
        /// These are the objects the toggle methods show and hide; each is flipped on its own, so
        /// several can be open at once.
        /// </summary>
        [SerializeField] private GameObject _content;
        [SerializeField] private GameObject _serverPanelContent;
        [SerializeField] private GameObject _dataInputPanel;
        [SerializeField] private GameObject _battleLogPanel;

        /// <summary>
        /// Pairs with OnDisable: the same method-group handlers are added here and removed there,
        /// and RemoveListener only drops an equal delegate, so the two lists must stay in step.
        /// </summary>
        protected override void OnEnable()
        {
            base.OnEnable();
            _closeButton.onClick.AddListener(OnCloseButtonClicked);
            _openSinglePlayerBattleSiteButton.onClick.AddListener(OnOpenSinglePlayerBattleSiteButtonClicked);
            _openBattleSiteButton.onClick.AddListener(OnOpenBattleSiteButtonClicked);
            _openHomeSiteButton.onClick.AddListener(OnOpenHomeSiteButtonClicked);
            _serverTestPanelButton.onClick.AddListener(OnServerTestPanelButtonClicked);
            _dataInputPanelButton.onClick.AddListener(OnDataInputPanelButtonClicked);
            _battleLogPanelButton.onClick.AddListener(OnBattleLogPanelButtonClicked);
            _editLayoutButton.onClick.AddListener(OnEditLayoutButtonClicked);
        }

        /// <summary>
        /// Removing on disable keeps a hidden panel from raising events and stops a later enable
        /// from adding a second copy of each listener.
        /// </summary>
        protected override void OnDisable()
        {
            base.OnDisable();
            _closeButton.onClick.RemoveListener(OnCloseButtonClicked);
            _openSinglePlayerBattleSiteButton.onClick.RemoveListener(OnOpenSinglePlayerBattleSiteButtonClicked);
            _openBattleSiteButton.onClick.RemoveListener(OnOpenBattleSiteButtonClicked);
            _openHomeSiteButton.onClick.RemoveListener(OnOpenHomeSiteButtonClicked);
            _serverTestPanelButton.onClick.RemoveListener(OnServerTestPanelButtonClicked);
            _dataInputPanelButton.onClick.RemoveListener(OnDataInputPanelButtonClicked);
            _battleLogPanelButton.onClick.RemoveListener(OnBattleLogPanelButtonClicked);
            _editLayoutButton.onClick.RemoveListener(OnEditLayoutButtonClicked);
        }

        /// <summary>
        /// Each toggle inverts the object's current flag, so calling it twice restores the first
        /// state.
        /// </summary>
        public void ToggleContent()
        {
            Toggle(_content);
        }

        public void ToggleServerPanelContent()
        {
            Toggle(_serverPanelContent);
        }

        public void ToggleDataInputPanel()
        {
            Toggle(_dataInputPanel);
        }

        public void ToggleBattleLogPanel()
        {
            Toggle(_battleLogPanel);
        }

        /// <summary>
        /// This uses activeSelf, not activeInHierarchy, so a panel under an inactive parent still
        /// flips its own flag, and the change shows once the parent becomes active.
        /// </summary>
        private static void Toggle(GameObject panel)
        {
            panel.SetActive(!panel.activeSelf);
        }

        /// <summary>
        /// The private handlers only forward the click to the matching public event; keeping them
        /// as named methods lets OnDisable remove exactly the delegates OnEnable added.
        /// </summary>
        private void OnCloseButtonClicked()
        {
            CloseButtonClicked?.Invoke();
        }

        private void OnOpenSinglePlayerBattleSiteButtonClicked()
        {
            OpenSinglePlayerBattleSiteButtonClicked?.Invoke();
        }

        private void OnOpenBattleSiteButtonClicked()
        {
            OpenBattleSiteButtonClicked?.Invoke();
        }

        private void OnOpenHomeSiteButtonClicked()
        {
            OpenHomeSiteButtonClicked?.Invoke();
        }

        private void OnServerTestPanelButtonClicked()
        {
            ServerTestPanelButtonClicked?.Invoke();
        }

        private void OnDataInputPanelButtonClicked()
        {
            DataInputPanelButtonClicked?.Invoke();
        }

        private void OnBattleLogPanelButtonClicked()
        {
            BattleLogPanelButtonClicked?.Invoke();
        }

        private void OnEditLayoutButtonClicked()
        {
            EditLayoutButtonClicked?.Invoke();
        }
    }
}

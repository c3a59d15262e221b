/*
 * Exposes four debug buttons as parameterless events for adding a win or a loss on the attack or
 * the defense side, plus a close button that hides the panel's own GameObject. Click listeners are
 * added in OnEnable and removed in OnDisable, each after the base View's own lifecycle call.
 */
using System;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;

namespace jalnemex.strategy.scene.test
{
    public class BattleLogDebugPanelView : View
    {
        /// <summary>
        /// Each of these is raised by one button's click handler below and carries no data, so
        /// subscribers tell the actions apart only by which event fired.
        /// </summary>
        public event Action AddWinToAttackButtonClicked;
        public event Action AddLoseToAttackButtonClicked;
        public event Action AddWinToDefenseButtonClicked;
        public event Action AddLoseToDefenseButtonClicked;

        /// <summary>
        /// All five buttons must be assigned in the inspector, because OnEnable and OnDisable
        /// dereference each of them.
        /// </summary>
        [SerializeField] private Button _closeButton;
        [SerializeField] private Button _addWinToAttackButton;
        [SerializeField] private Button _addLoseToAttackButton;
        [SerializeField] private Button _addWinToDefenseButton;
        [SerializeField] private Button _addLoseToDefenseButton;

        protected override void OnEnable()
        {
            base.OnEnable();
            _closeButton.onClick.AddListener(OnCloseButtonClicked);
            _addWinToAttackButton.onClick.AddListener(OnAddWinToAttackButtonClicked);
            _addLoseToAttackButton.onClick.AddListener(OnAddLoseToAttackButtonClicked);
            _addWinToDefenseButton.onClick.AddListener(OnAddWinToDefenseButtonClicked);
            _addLoseToDefenseButton.onClick.AddListener(OnAddLoseToDefenseButtonClicked);
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            _closeButton.onClick.RemoveListener(OnCloseButtonClicked);
            _addWinToAttackButton.onClick.RemoveListener(OnAddWinToAttackButtonClicked);
            _addLoseToAttackButton.onClick.RemoveListener(OnAddLoseToAttackButtonClicked);
            _addWinToDefenseButton.onClick.RemoveListener(OnAddWinToDefenseButtonClicked);
            _addLoseToDefenseButton.onClick.RemoveListener(OnAddLoseToDefenseButtonClicked);
        }

        private void OnCloseButtonClicked()
        {
            // Deactivating the GameObject makes Unity call OnDisable, which removes all five
            // listeners; reactivating the object adds them again.
            gameObject.SetActive(false);
        }

        private void OnAddWinToAttackButtonClicked()
        {
            // The null check skips the raise when nothing has subscribed; the other three handlers
            // follow the same pattern.
            if (AddWinToAttackButtonClicked != null)
            {
                AddWinToAttackButtonClicked();
            }
        }

        private void OnAddLoseToAttackButtonClicked()
        {
            if (AddLoseToAttackButtonClicked != null)
            {
                AddLoseToAttackButtonClicked();
            }
        }

        private void OnAddWinToDefenseButtonClicked()
        {
            if (AddWinToDefenseButtonClicked != null)
            {
                AddWinToDefenseButtonClicked();
            }
        }

        private void OnAddLoseToDefenseButtonClicked()
        {
            if (AddLoseToDefenseButtonClicked != null)
            {
                AddLoseToDefenseButtonClicked();
            }
        }
    }
}

/*
 * Drives one level cell in the battle-selection list and also holds a plain level-info class.
 * Setup fills the name, attack caption, stars and hint, then SetState switches the selection,
 * lock, attack and star objects on or off based on the two state values. Clicks on the cell or its
 * attack button are re-raised as events that carry the stored level ID.
 */
using System;
using jalnemex.core.ui;
using jalnemex.strategy.missions;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Button = UnityEngine.UI.Button;

namespace jalnemex.strategy.scene.userInterface
{
    public class BattleSelectionLevel : MonoBehaviour
    {
        #region Enums

        /// <summary>
        /// For None, SetState flags only the name and stars on an unlocked cell.
        /// </summary>
        public enum StateType
        {
            None = 0,
            Active,
            Inactive,
        }

        public enum LockStateType
        {
            None = 0,
            Locked,
            Unlocked,
        }
        #endregion

        #region Serialized Fields

        [SerializeField] private TextMeshProUGUI LevelName;
        [SerializeField] private TextMeshProUGUI AttackButtonText;
        [SerializeField] private GameObject AttackButton;
        [SerializeField] private GameObject SelectionInactive;
        [SerializeField] private GameObject SelectionActive;
        [SerializeField] private GameObject SelectionLocked;
        [SerializeField] private GameObject Stars;

        #endregion

        #region Private Members

        private Button _button;
        private Button _attackButton;
        private BattleSelectionStars BattleSelectionStars;
        private int _levelID;
        private StateType _state;
        private LockStateType _lockState;

        #endregion

        #region Public Members

        internal event Action<int> LevelClicked;
        internal event Action<int> LevelAttackClicked;

        #endregion

        #region MonoBehaviour

        public void Awake()
        {
            // Both buttons are cached once here; OnEnable uses them, so Awake must run first and
            // AttackButton must hold a Button.
            _button = GetComponent<Button>();
            _attackButton = AttackButton.GetComponent<Button>();
            BattleSelectionStars = Stars.GetComponent<BattleSelectionStars>();
        }

        public void OnEnable()
        {
            // Listeners are paired with OnDisable, so a cell toggled off and on does not collect
            // duplicate handlers.
            _button.onClick.AddListener(HandleLevelClick);
            _attackButton.onClick.AddListener(HandleAttackClick);
        }

        public void OnDisable()
        {
            _button.onClick.RemoveListener(HandleLevelClick);
            _attackButton.onClick.RemoveListener(HandleAttackClick);
        }

        #endregion

        #region Public Methods

        public void Setup(
            int levelID,
            string name,
            int stars,
            StateType state,
            LockStateType lockState)
        {
            _levelID = levelID;
            _state = state;
            LevelName.SetText(name);
            // TextMeshPro rich text: <br> breaks the line and <b> bolds the level name under the
            // word Attack.
            AttackButtonText.SetText($"{"Attack"}{$"<br><b>{name}</b>"}");
            BattleSelectionStars.SetStars(stars);
            // A Hintable must sit on this GameObject; the level name becomes its hint key.
            var hintable = GetComponent<Hintable>();
            hintable.HintId = name;
            SetState(state, lockState);
        }

        public void SetState(StateType state, LockStateType lockState)
        {
            _state = state;
            _lockState = lockState;

            // Locked overrides state: for a locked cell every flag is false except SelectionLocked
            // and LevelName. An unlocked Active cell flags the active frame, attack button and
            // stars but not the name; an unlocked Inactive cell flags the inactive frame, name and
            // stars.
            SelectionInactive.TrySetActive(_lockState != LockStateType.Locked && _state == StateType.Inactive);
            SelectionActive.TrySetActive(_lockState != LockStateType.Locked && _state == StateType.Active);
            AttackButton.TrySetActive(_lockState != LockStateType.Locked && _state == StateType.Active);
            LevelName.TrySetGameObjectActive(_state != StateType.Active || _lockState == LockStateType.Locked);
            SelectionLocked.TrySetActive(_lockState == LockStateType.Locked);
            Stars.TrySetActive(_lockState != LockStateType.Locked);
        }
        
        #endregion

        #region Private Methods

        private void HandleLevelClick()
        {
            LevelClicked?.Invoke(_levelID);
        }

        private void HandleAttackClick()
        {
            LevelAttackClicked?.Invoke(_levelID);
        }

        public void HandleLevelSelected(int levelID)
        {
            // Only the state changes: the cell whose ID matches becomes Active and every other
            // cell becomes Inactive, each keeping its lock state.
            SetState(_levelID == levelID ? StateType.Active : StateType.Inactive, _lockState);
        }
        #endregion
    }

    public class BattleSelectionLevelInfo
    {
        public string ID, Name;
        public int Stars;
        public int Gold;
        public int Water;
        public int Oil;

        /// <summary>
        /// Oil is not a parameter and always starts at 0.
        /// </summary>
        public BattleSelectionLevelInfo(string id, string name, int stars, int gold, int water)
        {
            ID = id;
            Stars = stars;
            Name = name;
            Gold = gold;
            Water = water;
            Oil = 0;
        }
    }
}

/*
 * Shows one VIP level as a clickable icon: SetLevel stores the number and prints it,
 * HighlightLevel toggles the active background, and a button press raises Clicked with the stored
 * level. The button listener is attached in OnEnable and detached in OnDisable, so a disabled icon
 * raises nothing and re-enabling does not stack listeners.
 */
using jalnemex.core;
using jalnemex.strategy.currency;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;
using jalnemex.core.pools;

public class VipInfoIconPanel : MonoBehaviour
{
        #region Serialized Fields

        [SerializeField] private TextMeshProUGUI LevelText;
        [SerializeField] private GameObject ActiveBackground;
        [SerializeField] private Button Button;

        #endregion

        #region Events

        public event Action<int> Clicked;

        #endregion

        #region Private Fields

        private int _level;

        #endregion

        #region Unity Callbacks

        private void OnEnable()
        {
            Button.onClick.AddListener(OnClicked);
        }

        private void OnDisable()
        {
            Button.onClick.RemoveListener(OnClicked);
        }

        #endregion

        #region Public

        public void SetLevel(int level)
        {
            _level = level;
            LevelText.text = level.ToString();
        }

        public void HighlightLevel(bool state)
        {
            ActiveBackground.SetActive(state);
        }

        #endregion

        #region Private

        private void OnClicked()
        {
            Clicked?.Invoke(_level);
        }

        #endregion
}

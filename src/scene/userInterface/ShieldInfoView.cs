/*
 * Shows the shield info panel. It owns the close, background, remove, next and previous buttons
 * plus a row of ShieldInfoButtons, and turns their clicks into C# events for the mediator; next
 * and previous pass along the currently selected type. Setter methods write the header, short
 * info, icon, long description and time text, and a coroutine raises SecondPassed once per second
 * while it runs. selectedType changes only in RefreshShieldButtons, which also restyles each
 * shield button.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections.Generic;
using System.Collections;
using jalnemex.strategy.shield;

namespace jalnemex.strategy.scene.userInterface
{
    public class ShieldInfoView : SoundView
    {
        [Header("Buttons")]
        [SerializeField] private Button _closeButton;
        [SerializeField] private Button _backgroundButton;
        [SerializeField] private Button _removeButton;
        [SerializeField] private Button _nextButton;
        [SerializeField] private Button _previousButton;
        [SerializeField] private ShieldInfoButton[] shieldInfoButtons;

        [Header("Active shield description")]
        [SerializeField] private TextMeshProUGUI _headerText;
        [SerializeField] private TextMeshProUGUI _shieldHeaderInfoText;
        [SerializeField] private TextMeshProUGUI _timeLeftText;
        [SerializeField] private Image _shieldIcon;
        [SerializeField] private Transform _activeShieldTransform;
        [SerializeField] private Transform _inactiveShieldTransform;

        [Header("Shield button description")]
        [SerializeField] private TextMeshProUGUI _descriptionText;

        public event Action CloseButtonClicked;
        public event Action RemoveButtonClicked;
        public event Action<ShieldStateType> NextButtonClicked;
        public event Action<ShieldStateType> PreviousButtonClicked;
        public event Action<ShieldStateType> ShieldButtonClicked;
        public event Action SecondPassed;


        /// <summary>
        /// Keeps a second tick loop from being started; LaunchCoroutine sets it and EndCoroutine
        /// clears it.
        /// </summary>
        public bool CoroutineActive = false;

        /// <summary>
        /// SecondPassed fires at once when the loop starts and then after each one-second wait,
        /// until the coroutine is stopped.
        /// </summary>
        IEnumerator UpdateEverySecond()
        {
            while (true)
            {
                if (SecondPassed != null)
                    SecondPassed();
                yield return new WaitForSeconds(1f);
            }
        }

        public void LaunchCoroutine()
        {
            if (!CoroutineActive)
            {
                CoroutineActive = true;
                StartCoroutine(UpdateEverySecond());
            }
        }

        public void EndCoroutine()
        {
            if (CoroutineActive)
            {
                // StopAllCoroutines stops every coroutine on this behaviour, not only the tick
                // loop.
                StopAllCoroutines();
                CoroutineActive = false;
            }
        }

        /// <summary>
        /// Assigns the i-th data entry to the i-th button, so the list must have no more entries
        /// than shieldInfoButtons has elements; buttons past the list's length are left untouched.
        /// Each call adds another signal listener to each button it fills.
        /// </summary>
        internal void InitializeInfoButtons(List<ShieldInfoViewData> shieldInfos)
        {
            int i = 0;
            foreach (var info in shieldInfos)
            {
                shieldInfoButtons[i].SetShieldInfo(info);
                shieldInfoButtons[i].ShieldInfoSignal.AddListener(OnShieldInfoButtonClicked);
                i++;
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            _closeButton.onClick.AddListener(OnCloseButtonClicked);
            _backgroundButton.onClick.AddListener(OnCloseButtonClicked);
            _removeButton.onClick.AddListener(OnRemoveButtonClicked);
            _nextButton.onClick.AddListener(OnNextButtonClicked);
            _previousButton.onClick.AddListener(OnPreviousButtonClicked);
        }

        /// <summary>
        /// Removes the shield button listeners added by InitializeInfoButtons as well as the
        /// listeners added in OnEnable. It also resets the tick flag, so LaunchCoroutine can start
        /// the tick again later.
        /// </summary>
        void OnDisable()
        {
            for (int i = 0; i < shieldInfoButtons.Length; i++)
            {
                shieldInfoButtons[i].ShieldInfoSignal.RemoveListener(OnShieldInfoButtonClicked);
            }
            _closeButton.onClick.RemoveListener(OnCloseButtonClicked);
            _backgroundButton.onClick.RemoveListener(OnCloseButtonClicked);
            _removeButton.onClick.RemoveListener(OnRemoveButtonClicked);
            _nextButton.onClick.RemoveListener(OnNextButtonClicked);
            _previousButton.onClick.RemoveListener(OnPreviousButtonClicked);
            EndCoroutine();
        }

        /// <summary>
        /// Next and Previous send selectedType, so the mediator steps from whatever
        /// RefreshShieldButtons last highlighted.
        /// </summary>
        void OnNextButtonClicked()
        {
            if (NextButtonClicked != null)
                NextButtonClicked(selectedType);
        }


        void OnPreviousButtonClicked()
        {
            if (PreviousButtonClicked != null)
                PreviousButtonClicked(selectedType);
        }


        void OnCloseButtonClicked()
        {
            if (CloseButtonClicked != null)
                CloseButtonClicked();
        }

        void OnRemoveButtonClicked()
        {
            if (RemoveButtonClicked != null)
                RemoveButtonClicked();
        }

        void OnShieldInfoButtonClicked(ShieldStateType state)
        {
            if (ShieldButtonClicked != null)
                ShieldButtonClicked(state);
        }

        /// <summary>
        /// Loads the sprite from a Resources path; if nothing is found there, the icon's sprite
        /// becomes null.
        /// </summary>
        internal void SetShieldIcon(string path)
        {
            _shieldIcon.sprite = Resources.Load<Sprite>(path);
        }

        internal void SetTimeLeftText(string timeText)
        {
            _timeLeftText.text = timeText;
        }

        internal void SetShieldHeaderInfo(string text)
        {
            _shieldHeaderInfoText.text = text;
        }

        internal void SetDescription(string text)
        {
            _descriptionText.text = text;
        }

        internal void SetHeader(string text)
        {
            _headerText.text = text;
        }

        /// <summary>
        /// Exactly one of the active and inactive shield transforms is shown at a time.
        /// </summary>
        internal void ToggleShieldPanel(bool state)
        {
            _activeShieldTransform.gameObject.SetActive(state);
            _inactiveShieldTransform.gameObject.SetActive(!state);
        }

        /// <summary>
        /// Holds the type last passed to RefreshShieldButtons and stays at the enum's zero value
        /// until the first call.
        /// </summary>
        public ShieldStateType selectedType;

        internal void RefreshShieldButtons(ShieldStateType stateType)
        {
            for (int i = 0; i < shieldInfoButtons.Length; i++)
            {
                shieldInfoButtons[i].SetActive(stateType);
            }
            selectedType = stateType;
        }
    }
}

/*
 * Drives one construction progress dialog. SetViewData copies the time text, progress fill, entity
 * ID and free speed-up visibility into the UI widgets, and a button press raises Clicked with the
 * stored entity ID. The button listener is attached on enable and removed on disable, so clicks
 * reach listeners only while the object is active.
 */
using TMPro;
using UnityEngine;
using System;
using UnityEngine.UI;
using jalnemex.core.ui;
using jalnemex.strategy.scene.homesite;

namespace jalnemex.strategy.entity.construction
{
    public class ConstructionDialogView : strange.extensions.mediation.impl.View
    {
        [SerializeField] private Image _dialogProgressImage;
        [SerializeField] private TextMeshProUGUI _timeText;
        [SerializeField] private TextMeshProUGUI _freeSpeedUpText;
        [SerializeField] private Button _button;
        [SerializeField] private GameObject _freeSpeedUpBorder;

        /// <summary>
        /// Set by SetViewData or SetEntityID and passed to Clicked on each press; it stays 0 until
        /// one of them runs.
        /// </summary>
        private int _entityID;

        public event Action<int> Clicked;

        protected override void OnEnable()
        {
            base.OnEnable();
            _button.onClick.AddListener(OnClicked);
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            _button.onClick.RemoveListener(OnClicked);
        }

        internal void SetTimeText(string timeText)
        {
            _timeText.text = timeText;
        }

        internal void SetFillAmount(float fillAmount)
        {
            _dialogProgressImage.fillAmount = fillAmount;
        }

        public void SetViewData(ConstructionDialogSetView.ViewData viewData)
        {
            SetTimeText(viewData.TimeText);
            // Fill is elapsed time over total time, so it rises as TimeLeft shrinks.
            SetFillAmount((viewData.TotalTime - viewData.TimeLeft) / viewData.TotalTime);
            SetEntityID(viewData.EntityID);
            SetFreeFinishActive(viewData.freeSpeedUp);
        }

        private void OnClicked()
        {
            Clicked?.Invoke(_entityID);
        }

        internal void SetEntityID(int entityID)
        {
            this._entityID = entityID;
        }

        internal void SetFreeFinishActive(bool state)
        {
            _freeSpeedUpText.gameObject.TrySetActive(state);
            _freeSpeedUpBorder.TrySetActive(state);
        }
    }
}

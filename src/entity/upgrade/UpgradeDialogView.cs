/*
 * Shows an upgrade's remaining time, a progress fill and a free speed-up marker, and raises
 * Clicked with the stored entity ID when its button is pressed. The button listener is added on
 * enable and removed on disable. This keeps a disabled view silent and stops re-enabling from
 * registering the listener twice. SetViewData fills every part from one ViewData.
 */
using System;
using jalnemex.core.ui;
using jalnemex.strategy.scene.homesite;
using jalnemex.strategy.scene.site;
using jalnemex.strategy.scene.userInterface;
using jalnemex.strategy.sound;
using strange.extensions.mediation.impl;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace jalnemex.strategy.entity.upgrade
{
    public class UpgradeDialogView : View
    {
        public event Action<int> Clicked;
        
        [SerializeField] private Image          _dialogProgressImage;
        [SerializeField] private Button         _button;
        [SerializeField] private TextMeshProUGUI _timeText;
        [SerializeField] private TextMeshProUGUI _freeSpeedUpText;

        [SerializeField] private GameObject _freeSpeedUpBorder;
        
        private int _entityID;
        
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

        public void SetViewData(UpgradeDialogSetView.ViewData viewData)
        {
            SetTimeText(viewData.TimeText);
            // The fill is elapsed time divided by total time, so it grows toward 1 as TimeLeft
            // falls to 0.
            SetFillAmount((viewData.TotalTime - viewData.TimeLeft) / viewData.TotalTime);
            SetEntityID(viewData.EntityID);
            SetFreeFinishActive(viewData.freeSpeedUp);
        }

        private void OnClicked()
        {
            // With no subscribers, a click does nothing.
            if (Clicked != null)
            {
                Clicked(_entityID);
            }
        }

        internal void SetEntityID(int entityID)
        {
            _entityID = entityID;
        }

        internal void SetFreeFinishActive(bool state)
        {
            // The speed-up text and its border are always switched together.
            _freeSpeedUpText.gameObject.TrySetActive(state);
            _freeSpeedUpBorder.TrySetActive(state);
        }
    }
}

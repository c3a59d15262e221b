/*
 * Shows an obstacle's removal progress as a time label and a fill bar.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using jalnemex.strategy.scene.homesite;
using strange.extensions.mediation.impl;
using UnityEngine.Assertions;

namespace jalnemex.strategy.entity.obstacle
{
    public class ObstacleDialogView : View
    {
        [SerializeField]
        private Image _dialogProgressImage;



        [SerializeField] private TextMeshProUGUI _timeText;

        private TimeViewExtension _timeFormatter = new TimeViewExtension();

        internal void SetTimeText(string timeText)
        {
            _timeText.text = timeText;
        }
        
        
        internal void SetFillAmount(float fillAmount)
        {
            _dialogProgressImage.fillAmount = fillAmount;
        }

        public void SetViewData(ObstacleDialogSetView.ViewData viewData)
        {
            SetTimeText(viewData.TimeText);
            // Fill is the elapsed fraction: with 60 seconds total and 15 left, (60 - 15) / 60
            // gives 0.75.
            SetFillAmount((viewData.TotalTime - viewData.TimeLeft) / viewData.TotalTime);
        }

    }
}

/*
 * Shell of the training-center window, with Train and Army tabs. While it is enabled, it raises
 * TrainButtonClicked and ArmyButtonClicked from the tab buttons. A caller reflects the chosen tab
 * through SetTabButtonState, which shows that tab's fill background and panel and colours its
 * label. The close and background buttons are only exposed here, with no listeners added.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using jalnemex.core.ui;

namespace jalnemex.strategy.scene.userInterface
{
    public class TrainingCenterView : SoundView
    {
        [SerializeField]
        public Button CloseButton;
        [SerializeField]
        public Button BackgroundButton;
        [SerializeField]
        public Button TrainButton;
        [SerializeField]
        public Button ArmyButton;
        [SerializeField]
        public GameObject TrainFillBackground;
        [SerializeField]
        public GameObject ArmyFillBackground;
        [SerializeField]
        public GameObject TrainPanel;
        [SerializeField]
        public GameObject ArmyPanel;
        [SerializeField]
        public TextMeshProUGUI TrainText;
        [SerializeField]
        public TextMeshProUGUI ArmyText;
        [SerializeField]
        public Color ActiveColor;
        [SerializeField]
        public Color InactiveColor;

        /// <summary>
        /// None matches neither tab, so SetTabButtonState hides both fills and both panels and
        /// gives both labels the inactive colour.
        /// </summary>
        public enum TrainingCenterTabType
        {
            None,
            TrainTroops,
            Army
        }

        public event Action TrainButtonClicked;
        public event Action ArmyButtonClicked;

        /// <summary>
        /// Listeners are added on enable and removed in OnDisable, so tab clicks are reported only
        /// while the view is enabled.
        /// </summary>
        protected override void OnEnable()
        {
            base.OnEnable();
            
            TrainButton.onClick.AddListener(OnTrainButtonClick);
            ArmyButton.onClick.AddListener(OnArmyButtonClick);
        }
        protected override void OnDisable()
        {
            base.OnDisable();

            TrainButton.onClick.RemoveListener(OnTrainButtonClick);
            ArmyButton.onClick.RemoveListener(OnArmyButtonClick);
        }

        private void OnTrainButtonClick() {
            if(TrainButtonClicked != null) {
                TrainButtonClicked();
            }
        }
        private void OnArmyButtonClick() {
            if(ArmyButtonClicked != null) {
                ArmyButtonClicked();
            }
        }

        /// <summary>
        /// Each element is compared against the same tabType, so at most one tab is shown. For
        /// example, Army turns the army fill and panel on, turns the train ones off, and colours
        /// ArmyText with ActiveColor.
        /// </summary>
        public void SetTabButtonState(TrainingCenterTabType tabType)
        {
            TrainFillBackground.TrySetActive(tabType == TrainingCenterTabType.TrainTroops);
            ArmyFillBackground.TrySetActive(tabType == TrainingCenterTabType.Army);

            TrainPanel.TrySetActive(tabType == TrainingCenterTabType.TrainTroops);
            ArmyPanel.TrySetActive(tabType == TrainingCenterTabType.Army);

            TrainText.color = tabType == TrainingCenterTabType.TrainTroops ? ActiveColor : InactiveColor;
            ArmyText.color = tabType == TrainingCenterTabType.Army ? ActiveColor : InactiveColor;
        }
        
    }
}

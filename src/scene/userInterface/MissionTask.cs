/*
 * Drives one row of the missions list. A row is built with Setup for ordinary tasks or
 * SetupExploration for timed exploration tasks. Both store the TaskData, hook button clicks to
 * handlers that pass that TaskData on through the public callbacks, and then draw state and
 * rewards. UpdateState picks the visible action button from TaskData.ButtonState, UpdateProgress
 * draws the countdown while that state is Speedup, and Update keeps the countdown moving each
 * frame while it is shown. Because TaskData is a class held by reference, the owner can change its
 * ButtonState and call the update methods to redraw the row.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

using jalnemex.core.ui;
using jalnemex.strategy.currency;
using jalnemex.strategy.missions;
using TMPro;

namespace jalnemex.strategy.scene.userInterface
{
    public class MissionTask : MonoBehaviour
    {
        public jalnemex.strategy.missions.Task Task;
        
        public TextMeshProUGUI TaskName;
        public TextMeshProUGUI TaskDescription;
        
        public Button CollectButton;
        public Button RewardButton;
        public Button SpeedupButton;
        public Button StartButton;
       
        public Image StartBackgroundActive;
        public Image StartBackgroundInactive;
        
        public TextMeshProUGUI StartButtonDuration;
        
        public GameObject BackgroundInactive;
        public GameObject BackgroundActive;
        
        [Header("Rewards")]
        [SerializeField] public GameObject RewardPanel;
        
        public GameObject RewardPanelHolder;
        public GameObject RewardItemHolder;
        public GameObject RewardItemPrefab;

        [SerializeField] public SmallMissionReward[] SmallRewards;
        
        public GameObject TaskFinishedAnimation1;
        public GameObject TaskFinishedAnimation2;
        
        public Image Icon;
        public Image IconBackground;
        
        public GameObject Progress;
        public Image ProgressImage;
        public TextMeshProUGUI ProgressText;

        /// <summary>
        /// The owner assigns these after Setup; each handler reads its field at click time and does
        /// nothing when it is null.
        /// </summary>
        public Action<MissionsView.TaskData> OnCollect;
        public Action<MissionsView.TaskData> OnStart;
        public Action<MissionsView.TaskData> OnSpeedup;
        public Action<MissionsView.TaskData> OnReward;
        public Action OnVipRequired;
        public Action OnOtherInProgress;
        
        /// <summary>
        /// This is the same object as the entry in the owner's list, so changes made there show
        /// after the next UpdateState or UpdateProgress.
        /// </summary>
        private MissionsView.TaskData _data;
        
        public void Setup(MissionsView.TaskData data)
        {
            _data = data;
            
            // Clicking anywhere on the row and clicking RewardButton both go to HandleClick, which
            // raises OnReward.
            Button button = GetComponent<Button>();
            button.onClick.AddListener(delegate { HandleClick(); });
            RewardButton.onClick.AddListener(delegate { HandleClick(); });
            // Ordinary tasks wire only the row, reward and collect buttons; Start and Speedup get
            // no handlers here.
            CollectButton.onClick.AddListener(HandleExplorationCollectButton);
            
            TaskName.text = data.Task.Name;
            TaskDescription.text = data.Task.Description;
            
            Icon.sprite = data.Icon;
            IconBackground.sprite = data.IconBackground;
            
            UpdateState();
            UpdateRewards(data.Rewards);
        }
        
        public void SetupExploration(MissionsView.TaskData data)
        {
            _data = data;
            // Precondition: data.Task must be an ExplorationTask, or this cast throws
            // InvalidCastException before anything is drawn.
            var task = (ExplorationTask)data.Task;

            Button button = GetComponent<Button>();
            button.onClick.AddListener(delegate { HandleClick(); });
            CollectButton.onClick.AddListener(HandleExplorationCollectButton);
            SpeedupButton.onClick.AddListener(HandleSpeedupButton);
            StartButton.onClick.AddListener(HandleStartButton);
            
            TaskName.text = data.Task.Name;
            TaskDescription.text = data.Task.Description;
            // The start button shows the full duration, with Duration taken as seconds.
            StartButtonDuration.text = TimeViewExtension.Default.DisplayTime(TimeSpan.FromSeconds(task.Duration), 0, false, false);
            
            Icon.sprite = data.Icon;

            // Without a background sprite the image object is hidden rather than given a new
            // sprite.
            if (data.IconBackground != null)
            {
                IconBackground.sprite = data.IconBackground;
                IconBackground.gameObject.SetActive(true);
            }
            else
            {
                IconBackground.gameObject.SetActive(false);
            }
            
            UpdateProgress();
            UpdateState();
            UpdateRewards(data.Rewards);
        }
        
        
        /// <summary>
        /// Runs every frame but recomputes the countdown only while the progress bar is active in
        /// the hierarchy, which is while UpdateProgress last found the Speedup state and the row is
        /// visible.
        /// </summary>
        private void Update()
        {
            if (Progress.activeInHierarchy)
            {
                UpdateProgress();
            }
        }
        
        
        private void SetTaskFinishedAnimation(bool state)
        {
            TaskFinishedAnimation1.TrySetActive(state);
            TaskFinishedAnimation2.TrySetActive(state);
        }
        
        /// <summary>
        /// Turns the finish animation objects off before turning them on, so each call gives them a
        /// fresh activation even when they are already shown.
        /// </summary>
        public void Animate()
        {
            SetTaskFinishedAnimation(false);
            SetTaskFinishedAnimation(true);
        }
        
        
        /// <summary>
        /// Only the Speedup state has a running timer; every other state hides the bar and uses the
        /// inactive background.
        /// </summary>
        public void UpdateProgress()
        {
            if (_data.ButtonState == ButtonState.Speedup)
            {
                var task = (ExplorationTask) _data.Task;
                // Whole seconds until EndTime by the local clock; the cast to int drops the
                // fraction.
                var endTimeLeft = (int) (task.EndTime - DateTime.Now).TotalSeconds;
                // This equals endTimeLeft divided by Duration. With Duration 600 and 150 seconds
                // left, 100/600 * 150 * 0.01 = 0.25, so the bar below is filled to 0.75.
                float normalized = 100f / task.Duration * endTimeLeft * 0.01f;
                string timeText = TimeViewExtension.Default.DisplayTime(TimeSpan.FromSeconds(endTimeLeft), 0, false, false);
                ProgressImage.fillAmount = 1 - normalized;
                ProgressText.text = timeText;
                Progress.TrySetActive(true);
                BackgroundActive.TrySetActive(true);
                BackgroundInactive.TrySetActive(false);
            }
            else
            {
                Progress.TrySetActive(false);
                BackgroundActive.TrySetActive(false);
                BackgroundInactive.TrySetActive(true);
            }
        }
        
        /// <summary>
        /// Every action button is hidden and the reward panel is shown first, so only the current
        /// state's changes remain afterwards; None leaves no button visible.
        /// </summary>
        public void UpdateState()
        {
            CollectButton.gameObject.SetActive(false);
            RewardButton.gameObject.SetActive(false);
            SpeedupButton.gameObject.SetActive(false);
            StartButton.gameObject.SetActive(false);
            RewardPanel.TrySetActive(true);
            
            switch (_data.ButtonState)
            {
                case ButtonState.Collect:
                    
                    CollectButton.gameObject.SetActive(true);
                    
                    // The active background is swapped in only when the row already has a
                    // background sprite, so rows shown without one stay without one.
                    if (IconBackground.sprite != null)
                    {
                         IconBackground.sprite = _data.IconBackgroundActive;
                    }
                    break;
                
                case ButtonState.Reward:
                    RewardButton.gameObject.SetActive(true);
                    break;
                
                case ButtonState.Speedup:
                    SpeedupButton.gameObject.SetActive(true);
                    // The reward panel is hidden while the task is running.
                    RewardPanel.TrySetActive(false);
                    
                    if (IconBackground.sprite != null)
                    {
                        IconBackground.sprite = _data.IconBackgroundActive;
                    }
                    break;
                
                case ButtonState.Start:
                    StartButton.gameObject.SetActive(true);
                    // Start and the two blocked start states share one button and differ only in
                    // which background is shown; HandleStartButton tells them apart on click.
                    StartBackgroundActive.gameObject.SetActive(true);
                    StartBackgroundInactive.gameObject.SetActive(false);
                    break;
                    
                
                case ButtonState.StartInactive:
                case ButtonState.StartVipRequired:
                    StartButton.gameObject.SetActive(true);
                    StartBackgroundActive.gameObject.SetActive(false);
                    StartBackgroundInactive.gameObject.SetActive(true);
                    break;
            }
        }

        /// <summary>
        /// Small reward slots are fixed by position: 0 is Ruby, 1 Gold, 2 Water, 3 any speedup item
        /// and 4 any VIP point item. The array therefore needs at least five entries once those
        /// types appear.
        /// </summary>
        public void UpdateRewards(List<MissionRewardData> rewards)
        {
            // All slots are hidden first. A slot whose type is missing from the list stays hidden,
            // and currency types not named in the switch are not shown at all.
            for (int i = 0; i < SmallRewards.Length; i++)
            {
                var reward = SmallRewards[i];
                reward.TrySetGameObjectActive(false);
            }

            for (int i = 0; i < rewards.Count; i++)
            {
                var reward = rewards[i];
                switch (reward.Type)
                {
                    // If the list holds two rewards for the same slot, the later one's text
                    // replaces the earlier one.
                    case CurrencyType.Ruby:
                    {
                        SmallRewards[0].TrySetGameObjectActive(true);
                        SmallRewards[0].Setup(reward.Amount.ToSpaceString());
                    }
                        break;
                    case CurrencyType.Gold:
                    {
                        SmallRewards[1].TrySetGameObjectActive(true);
                        SmallRewards[1].Setup(reward.Amount.ToSpaceString());
                    }
                        break;
                    case CurrencyType.Water:
                    {
                        SmallRewards[2].TrySetGameObjectActive(true);
                        SmallRewards[2].Setup(reward.Amount.ToSpaceString());
                    }
                        break;
                    case CurrencyType.Speedup1:
                    case CurrencyType.Speedup2:
                    case CurrencyType.Speedup3:
                    case CurrencyType.Speedup4:
                    case CurrencyType.Speedup5:
                    case CurrencyType.Speedup6:
                    case CurrencyType.Speedup7:
                    case CurrencyType.Speedup8:
                    case CurrencyType.Speedup9:
                    case CurrencyType.Speedup10:
                    {
                        SmallRewards[3].TrySetGameObjectActive(true);
                        // Item slots show the reward's Name instead of an amount.
                        SmallRewards[3].Setup(reward.Name);
                    }
                        break;
                    case CurrencyType.VipPoint1:
                    case CurrencyType.VipPoint2:
                    case CurrencyType.VipPoint3:
                    case CurrencyType.VipPoint4:
                    case CurrencyType.VipPoint5:
                    case CurrencyType.VipPoint6:
                    case CurrencyType.VipPoint7:
                    case CurrencyType.VipPoint8:
                    {
                        SmallRewards[4].TrySetGameObjectActive(true);
                        SmallRewards[4].Setup(reward.Name);
                    }
                        break;
                }
            }
        }

        /// <summary>
        /// TaskData starts at None, which shows no action button. StartInactive and
        /// StartVipRequired are drawn the same way but raise different callbacks.
        /// </summary>
        public enum ButtonState
        {
            None,
            Reward,
            Collect,
            Speedup,
            Start,
            StartInactive,
            StartVipRequired
        }

        public void HandleExplorationCollectButton()
        {
            if (OnCollect != null)
            {
                OnCollect(_data);
            }
        }

        /// <summary>
        /// The checks run in order: VIP required raises OnVipRequired, inactive raises
        /// OnOtherInProgress, any other state except Start does nothing, and only Start raises
        /// OnStart with the row's data.
        /// </summary>
        private void HandleStartButton()
        {
            if (_data.ButtonState == ButtonState.StartVipRequired)
            {
                if (OnVipRequired != null)
                {
                    OnVipRequired();
                }
                return;
            }
                    
            if (_data.ButtonState == ButtonState.StartInactive)
            {
                if (OnOtherInProgress != null)
                {
                    OnOtherInProgress();
                }
                return;
            }
                    
            if (_data.ButtonState != ButtonState.Start)
            {
                return;
            }
            
            if (OnStart != null)
            {
                OnStart(_data);
            }
        }

        private void HandleSpeedupButton()
        {
            if (OnSpeedup != null)
            {
                OnSpeedup(_data);
            }
        }

        /// <summary>
        /// Shared by the row and RewardButton, this raises OnReward even in states that show no
        /// reward button.
        /// </summary>
        private void HandleClick()
        {
            if (OnReward != null)
            {
                OnReward(_data);
            }
        }
    }
}

/// <summary>
/// Declared outside the namespace, so it is referenced by its bare name; it only writes the given
/// text into Value.
/// </summary>
public class SmallMissionReward : MonoBehaviour
{
    [SerializeField] public TextMeshProUGUI Value;
    
    public void Setup(string amount)
    {
        Value.text = amount;
    }
}

/*
 * Drives the missions window as a strange mediation View. Tab buttons set TabType, which clears
 * the list, marks one tab and reports the choice through OnTabChange so the caller can refill it
 * with FillCategory or FillExplorations. Those methods create a MissionTask row for each TaskData,
 * store it in TaskData.Ref and copy the QuestsData callbacks onto it; UpdateExploration later
 * redraws a row through that Ref. Two overlays are handled here: a rewards popup built by
 * ShowRewards and cleared by HideRewards, and a collect screen whose gold and water effects appear
 * after a delay. That delay runs in a coroutine, which OnDisable and each new ShowCollectRewards
 * stop.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

using jalnemex.core.ui;
using jalnemex.strategy.currency;
using jalnemex.strategy.missions;

using TMPro;

namespace jalnemex.strategy.scene.userInterface
{
    public class MissionsView : strange.extensions.mediation.impl.View
    {
        public enum TitleType
        {
            Default,
            Daily,
            Vip
        }

        /// <summary>
        /// Each row's state, shared by reference with that row's MissionTask, so changing
        /// ButtonState here and calling UpdateExploration redraws the row.
        /// </summary>
        public class TaskData
        {
            public jalnemex.strategy.missions.Task Task;
            public Sprite Icon;
            public Sprite IconBackground;
            public Sprite IconBackgroundActive;
            public List<MissionRewardData> Rewards;
            public float StartTime;
            public MissionTask.ButtonState ButtonState = MissionTask.ButtonState.None;
            /// <summary>
            /// Set by FillCategory or FillExplorations and null until then; UpdateExploration needs
            /// it.
            /// </summary>
            public MissionTask Ref;
        }

        /// <summary>
        /// The callbacks are copied onto each row when the list is filled, so changing them later
        /// does not reach rows that already exist.
        /// </summary>
        public class QuestsData
        {
            public List<TaskData> Tasks = new List<TaskData>();

            public Action<TaskData> OnStart;
            public Action<TaskData> OnSpeedup;
            public Action<TaskData> OnCollect;
            public Action<TaskData> OnReward;
            public Action OnVipRequired;
            public Action OnProgress;
            
            /// <summary>
            /// Compares tasks by reference and returns the first match, or null when the task is
            /// not in the list.
            /// </summary>
            public TaskData FindData(ExplorationTask task)
            {
                for (var i = 0; i < Tasks.Count; i++)
                {
                    var data = Tasks[i];
                    if (data.Task == task)
                    {
                        return data;
                    }
                }
            
                return null;
            }
        }
        
        [SerializeField] public GameObject Content;
        [SerializeField] public Button CloseButton;
        [SerializeField] public Button BackgroundButton;

        [SerializeField] public GameObject Prefab_MissionTask;
        [SerializeField] public GameObject Prefab_MissionCategory;
        [SerializeField] public GameObject EmptyQuestBlocker;
        [SerializeField] public GameObject TitlePanel;
        [SerializeField] public GameObject ScrollPanel;

        [SerializeField] public TextMeshProUGUI EmptyQuestTimeText;

        [SerializeField] public GameObject RewardsScreen;
        [SerializeField] public Button RewardsScreenClose;
        [SerializeField] public Button RewardsScreenBackgroundClose;
        [SerializeField] public TextMeshProUGUI RewardTaskName;
        [SerializeField] public TextMeshProUGUI RewardTaskDescription;
        [SerializeField] public GameObject RewardsHolder;
        [SerializeField] public GameObject RewardsItem;

        [SerializeField] public ScrollRect ScrollRect;
        [SerializeField] public GameObject ScrollContent;

        [SerializeField] public TextMeshProUGUI TitleText;
        [SerializeField] public Button ActivateVipButton;
        [SerializeField] public Button ResetDailyButton;
        [SerializeField] public TextMeshProUGUI ResetCostText;
        
        [Header("Completed")]
        [SerializeField] public GameObject CompletedScreen;
        [SerializeField] public GameObject CompletedContent;
        [SerializeField] public GameObject GainWater;
        [SerializeField] public GameObject GainGold;

        [Header("Tabs")]
        [SerializeField] public PanelTab BaseQuestsTab;
        [SerializeField] public PanelTab DailyQuestsTab;
        [SerializeField] public PanelTab SpecialQuestsTab;
        [SerializeField] public PanelTab VipQuestsTab;
        
        public Action<MissionTabType> OnTabChange;

        /// <summary>
        /// Setting the property, even to its current value, clears the list and raises OnTabChange;
        /// a value outside the four cases leaves every tab unselected.
        /// </summary>
        public MissionTabType TabType
        {
            get { return _tabType; }
            set
            {
                _tabType = value;
                
                EmptyContent();
                
                BaseQuestsTab.Selected(false);
                DailyQuestsTab.Selected(false);
                SpecialQuestsTab.Selected(false);
                VipQuestsTab.Selected(false);

                // The VIP button is hidden on each tab change; UpdateTitle shows it again for a
                // VIP title.
                ActivateVipButton.gameObject.SetActive(false);

                switch (value)
                {
                    case MissionTabType.BaseQuests:
                        BaseQuestsTab.Selected(true);
                        break;
                    
                    case MissionTabType.DailyQuests:
                        DailyQuestsTab.Selected(true);
                        break;
                    
                    case MissionTabType.SpecialQuests:
                        SpecialQuestsTab.Selected(true);
                        break;
                    
                    case MissionTabType.VipQuests:
                        VipQuestsTab.Selected(true);
                        break;
                }

                if (OnTabChange != null)
                {
                    OnTabChange(value);
                }
            }
        }
        
        public const int MaxTasksPerCategory = 5;
        /// <summary>
        /// FillCategory compares against this id to track the completed header and to give rows
        /// collectable hint ids.
        /// </summary>
        public const string CompletedCategoryId = "Completed";
        public const string ExplorationCategoryId = "Exploration";
        
        /// <summary>
        /// Holds the running currency-effect coroutine so the next ShowCollectRewards or OnDisable
        /// can stop it.
        /// </summary>
        private IEnumerator _coroutine;
        private GameObject _completedCategory;
        private int _completedRemaining;
        private MissionTabType _tabType;
        /// <summary>
        /// Set by ShowCollectRewards and read by DelayCurrencyEffects once it starts.
        /// </summary>
        private float _rewardTimer;
        private bool _currencyWater;
        private bool _currencyGold;

        private UnityAction _baseQuestsTabListener;
        private UnityAction _dailyQuestsTabListener;
        private UnityAction _specialQuestsTabListener;
        private UnityAction _vipQuestsTabListener;


        public void OnEnable()
        {
            // The lambdas are kept in fields because RemoveListener must receive the same delegate
            // instances to detach them in OnDisable.
            _baseQuestsTabListener = () => TabType = MissionTabType.BaseQuests;
            _dailyQuestsTabListener = () => TabType = MissionTabType.DailyQuests;
            _specialQuestsTabListener = () => TabType = MissionTabType.SpecialQuests;
            _vipQuestsTabListener = () => TabType = MissionTabType.VipQuests;

            BaseQuestsTab.GetComponent<Button>().onClick.AddListener(_baseQuestsTabListener);
            DailyQuestsTab.GetComponent<Button>().onClick.AddListener(_dailyQuestsTabListener);
            SpecialQuestsTab.GetComponent<Button>().onClick.AddListener(_specialQuestsTabListener);
            VipQuestsTab.GetComponent<Button>().onClick.AddListener(_vipQuestsTabListener);
           
            UpdateEmptyQuestBlocker(false);
            
            // HideRewards is passed as a method group; UnityEvent matches listeners by target and
            // method, so the removal in OnDisable finds it.
            RewardsScreenClose.onClick.AddListener(HideRewards);
            RewardsScreenBackgroundClose.onClick.AddListener(HideRewards);
        }

        public void OnDisable()
        {
            // Clearing the field keeps a later ShowCollectRewards from stopping a coroutine that
            // is no longer running.
            if (_coroutine != null)
            {
                StopCoroutine(_coroutine);
                _coroutine = null; 
            }

            BaseQuestsTab.GetComponent<Button>().onClick.RemoveListener(_baseQuestsTabListener);
            DailyQuestsTab.GetComponent<Button>().onClick.RemoveListener(_dailyQuestsTabListener);
            SpecialQuestsTab.GetComponent<Button>().onClick.RemoveListener(_specialQuestsTabListener);
            VipQuestsTab.GetComponent<Button>().onClick.RemoveListener(_vipQuestsTabListener);
            
            RewardsScreenClose.onClick.RemoveListener(HideRewards);
            RewardsScreenBackgroundClose.onClick.RemoveListener(HideRewards);
        }

        
        /// <summary>
        /// Destroy is deferred to the end of the frame, so the loop can keep walking the children
        /// while destroying them, but the old rows are still present until then.
        /// </summary>
        public void EmptyContent()
        {
            foreach (Transform child in ScrollContent.transform)
            {
                Destroy(child.gameObject);
            }
        }

        public void FillCategory(string categoryId, QuestsData data)
        {
            // An empty list adds no category header at all.
            if (data.Tasks.Count == 0)
            {
                return;
            }
            
            GameObject category = AddCategory(categoryId);
            
            // The completed header is remembered for RemoveCompletedCategory, together with the
            // row count.
            if (categoryId == CompletedCategoryId)
            {
                _completedRemaining = data.Tasks.Count;
                _completedCategory = category;
            }
            
            for (int i = 0; i < data.Tasks.Count; i++)
            {
                var missionTask = data.Tasks[i];

                GameObject task = Instantiate(Prefab_MissionTask);
                task.transform.SetParent(Content.transform.transform, false);
                missionTask.Ref = task.GetComponent<MissionTask>();
                // Setup runs before the callbacks are assigned, which works because the row's
                // handlers read them only when clicked. Rows here get only OnReward and OnCollect.
                missionTask.Ref.Setup(missionTask);
                missionTask.Ref.OnReward = data.OnReward;
                missionTask.Ref.OnCollect = data.OnCollect;

                if (categoryId == CompletedCategoryId)
                {
                    // Hint ids count from zero within this category, as in Collectable_0 and
                    // Collectable_1; the prefab must carry a Hintable component.
                    missionTask.Ref.GetComponent<Hintable>().HintId = "Collectable_" + i;
                }
            }
        }

        public void UpdateTitle(string title, TitleType type)
        {
            TitleText.text = title;
                    
            // Only a VIP title shows the VIP button and only a Daily title shows the reset button;
            // Default hides both.
            ActivateVipButton.gameObject.SetActive(TitleType.Vip == type);
            ResetDailyButton.gameObject.SetActive(TitleType.Daily == type);
        }

        /// <summary>
        /// The header is parented to Content, the same parent the rows use, so headers and rows are
        /// siblings in creation order.
        /// </summary>
        public GameObject AddCategory(string name)
        {
            GameObject category = Instantiate(Prefab_MissionCategory);
            category.GetComponent<MissionCategoryName>().Setup(name);
            category.transform.SetParent(Content.transform, false);
            return category;
        }

        /// <summary>
        /// Exploration rows replace the whole list with no header and receive all six callbacks,
        /// with OnProgress routed to the row's OnOtherInProgress.
        /// </summary>
        public void FillExplorations(QuestsData data)
        {
            EmptyContent();
            
            var tasks = data.Tasks;
            for (int i = 0; i < tasks.Count; i++)
            {
                var missionTask = tasks[i];

                GameObject task = Instantiate(Prefab_MissionTask);
                task.transform.SetParent(Content.transform.transform, false);
                missionTask.Ref = task.GetComponent<MissionTask>();
                missionTask.Ref.SetupExploration(missionTask);
                missionTask.Ref.OnStart = data.OnStart;
                missionTask.Ref.OnVipRequired = data.OnVipRequired;
                missionTask.Ref.OnOtherInProgress = data.OnProgress;
                missionTask.Ref.OnReward = data.OnReward;
                missionTask.Ref.OnSpeedup = data.OnSpeedup;
                missionTask.Ref.OnCollect = data.OnCollect;
                // Hints are Start_0, Start_1 and so on, by list position.
                missionTask.Ref.GetComponent<Hintable>().HintId = "Start_" + i;
            }
        }

        /// <summary>
        /// Redraws rows in place; each TaskData must already have its Ref from FillExplorations.
        /// </summary>
        public void UpdateExplorations(QuestsData data)
        {
            for (int i = 0; i < data.Tasks.Count; i++)
            {
                UpdateExploration(data.Tasks[i]);
            }
        }

        public void SetQuestEmptyState(bool state)
        {
            // The blocker and the list are always shown opposite to each other.
            EmptyQuestBlocker.TrySetActive(state);
            TitlePanel.TrySetActive(!state);
            ScrollContent.TrySetActive(!state);
        }
        
        public void SetQuestEmptyTitle(string timeLeft)
        {
            EmptyQuestTimeText.TrySetText(timeLeft);
        }
        
        public void UpdateEmptyQuestBlocker(bool state)
        {
            EmptyQuestBlocker.TrySetActive(state);
        }

        public void UpdateExploration(TaskData data)
        {
            // The progress bar follows the current ButtonState, then UpdateState picks the visible
            // button; both read the shared TaskData.
            MissionTask task = data.Ref.GetComponent<MissionTask>();
            task.UpdateProgress();
            task.UpdateState();
        }

        /// <summary>
        /// Items from an earlier call remain in RewardsHolder until HideRewards destroys them.
        /// </summary>
        public void ShowRewards(string name, string description, List<MissionRewardData> rewards)
        {
            RewardsScreen.SetActive(true);
            
            RewardTaskName.text = name;
            RewardTaskDescription.text = description;
            
            for (int i = 0; i < rewards.Count; i++)
            {
                GameObject rewardGO = Instantiate(RewardsItem);
                // Every item except the last gets a separator: with three rewards the flags are
                // true, true, false.
                bool seperator = (i != rewards.Count - 1);
                rewardGO.GetComponent<MissionReward>().Setup(rewards[i], seperator);
                rewardGO.transform.SetParent(RewardsHolder.transform, false);
            }
        }
        
        public void HideRewards()
        {
            RewardsScreen.SetActive(false);
            
            foreach (Transform child in RewardsHolder.transform)
            {
                Destroy(child.gameObject);
            }
        }
            
        /// <summary>
        /// Resets the gold and water flags, hides both gain effects and destroys earlier items
        /// before building the new list, so nothing from a previous collect is shown.
        /// </summary>
        public void ShowCollectRewards(List<MissionRewardData> rewards, float rewardTimer)
        {
            _rewardTimer = rewardTimer;
            _currencyGold = false;
            _currencyWater = false;

            GainGold.TrySetActive(false);
            GainWater.TrySetActive(false);
            
            foreach (Transform child in CompletedContent.transform)
            {            
                Destroy(child.gameObject);
            }

            CompletedScreen.SetActive(true);
            CompletedScreen.GetComponent<Animator>().Play("CollectRewardStart");

            // A delay left over from an earlier call is stopped so it cannot show effects on this
            // screen.
            if (_coroutine != null)
            {
                StopCoroutine(_coroutine);
                _coroutine = null;
            }
            
            for (int i = 0; i < rewards.Count; i++)
            {
                GameObject rewardGO = Instantiate(RewardsItem);
                bool seperator = (i != rewards.Count - 1);
                rewardGO.GetComponent<MissionReward>().Setup(rewards[i], seperator);
                rewardGO.transform.SetParent(CompletedContent.transform, false);
                
                // Only gold and water set a flag; other reward types show an item but no gain
                // effect.
                if (rewards[i].Type == CurrencyType.Gold)
                {
                    _currencyGold = true;
                }
                else if (rewards[i].Type == CurrencyType.Water)
                {
                    _currencyWater = true;
                }
            }
            
            _coroutine = DelayCurrencyEffects();
            StartCoroutine(_coroutine);
        }

        private IEnumerator DelayCurrencyEffects()
        {
            // Waits two seconds less than rewardTimer, never below zero: a timer of 5 gives 3
            // seconds, and a timer of 1.5 gives 0.
            float delayTime = Mathf.Clamp(_rewardTimer - 2, 0, _rewardTimer);
                    
            yield return new WaitForSeconds(delayTime);

            if (_currencyGold)
            {
                GainGold.TrySetActive(true);   
            }
            
            if (_currencyWater)
            {
                GainWater.TrySetActive(true);
            }
        }

        public void RemoveCompletedCategory()
        {
            // DestroyImmediate removes the header in this frame rather than at the end of it. The
            // rows were parented to Content, not to the header, so they stay.
            DestroyImmediate(_completedCategory);
            _completedCategory = null;
        }

        public void ScrollTo(GameObject entity)
        {
            var contentTask = entity.GetComponent<RectTransform>();
            var contentTaskHeight = contentTask.rect.height;
            
            float viewportHeight = ScrollRect.GetComponent<RectTransform>().rect.height;
            
            var contentHeight = ScrollContent.GetComponent<RectTransform>().rect.height;
            // Gives the change in normalized scroll position for each pixel of scrollable height.
            float increment = 1f / (contentHeight - viewportHeight);
            // A verticalNormalizedPosition of 1 is the top; this offsets it by the entity's y plus
            // half the viewport height minus half the entity's height. With content 1000, viewport
            // 400 and an entity of height 100 at y -300: 1 + (-300 + 200 - 50)/600 = 0.75.
            var newNormalized = 1 + increment * (entity.transform.localPosition.y + viewportHeight * 0.5f - contentTaskHeight * 0.5f); 
            
            // Clamping keeps items near either end from scrolling past the content edge.
            ScrollRect.verticalNormalizedPosition = Mathf.Clamp(newNormalized, 0, 1);
        }
    }
}

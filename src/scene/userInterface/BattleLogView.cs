/*
 * Shows the battle log window: two tabs, an empty-state panel and a list of log plates taken from
 * a resource pool. Tab clicks are raised as events for the mediator, which answers with
 * SetTabButtonState, SetEmptyLogText and SetLogs. Initialize must be called before SetLogs,
 * because plates are fetched from and returned to the given resource provider. Plates are kept
 * between calls and reused, and all of them go back to the provider when the view is disabled.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using jalnemex.core.pools;
using jalnemex.core.ui;
using jalnemex.strategy.battleLog;
using jalnemex.strategy.entity;

namespace jalnemex.strategy.scene.userInterface
{
    public class BattleLogView : SoundView
    {
        public event Action AttackLogButtonClicked;
        public event Action DefenceLogButtonClicked;

        [SerializeField] public Transform LogContainer;

        [SerializeField] public Button CloseButton;
        [SerializeField] public Button BackgroundButton;

        [SerializeField] public Button AttackLogButton;
        [SerializeField] public Button DefenceLogButton;
        [SerializeField] public GameObject AttackFillBackground;
        [SerializeField] public GameObject DefenceFillBackground;
        [SerializeField] public TextMeshProUGUI AttackText;
        [SerializeField] public TextMeshProUGUI DefenceText;

        [SerializeField] public TextMeshProUGUI NoLogDescription;
        [SerializeField] public Color ActiveColor;
        [SerializeField] public Color InactiveColor;

        [SerializeField] public GameObject EmptyPanel;
        [SerializeField] public GameObject LogPanel;

        /// <summary>
        /// Plates currently in use, in display order, so index i shows the i-th entry passed to
        /// SetLogs.
        /// </summary>
        protected IList<PooledUnityObject> PooledUnityObjects;
        protected IResourceProvider ResourceProvider;

        #region Initializing

        protected override void Awake()
        {
            base.Awake();
            PooledUnityObjects = new List<PooledUnityObject>();
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            // Tab listeners exist only while the view is enabled and are removed again in
            // OnDisable.
            AttackLogButton.onClick.AddListener(OnAttackButtonClick);
            DefenceLogButton.onClick.AddListener(OnDefenceButtonClick);
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            AttackLogButton.onClick.RemoveListener(OnAttackButtonClick);
            DefenceLogButton.onClick.RemoveListener(OnDefenceButtonClick);

            // Returning every plate and clearing the list means the next SetLogs fetches its
            // plates from the provider again.
            var count = PooledUnityObjects.Count;
            for (int i = 0; i < count; i++)
            {
                var view = PooledUnityObjects[i];
                ResourceProvider.Return(ref view);
            }

            PooledUnityObjects.Clear();
        }

        public void Initialize(IResourceProvider resources)
        {
            ResourceProvider = resources;
        }

        public void SetEmptyLogText(string text)
        {
            NoLogDescription.text = text;
        }

        /// <summary>
        /// Makes the plate count match the data count, then clears each plate and initializes it
        /// with its entry. An empty list shows the empty panel and returns all plates.
        /// </summary>
        public void SetLogs(List<LogPlateData> viewDatas)
        {
            EmptyPanel.TrySetActive(viewDatas.Count == 0);
            LogPanel.TrySetActive(viewDatas.Count != 0);

            // This is negative when there are already more plates than entries, and then nothing
            // is fetched.
            var stepsToAdd = viewDatas.Count - PooledUnityObjects.Count;
            for (int i = 0; i < stepsToAdd; i++)
            {
                var pooledObject = ResourceProvider.Get("prefabs/userInterface/log/LogPlate");
                PooledUnityObjects.Add(pooledObject);

                var logPlate = pooledObject.GetComponent<LogPlate>();
                if (logPlate != null)
                {
                    logPlate.transform.SetParent(LogContainer, false);
                }
            }

            // Walks down from the last plate and returns every plate at or past the data count.
            // For example, 5 plates with 3 entries return indices 4 and 3. With 2 plates and 5
            // entries, 3 plates are added first and none are returned.
            var stepsToRemove = PooledUnityObjects.Count - 1;
            for (int i = stepsToRemove; i >= viewDatas.Count; i--)
            {
                var view = PooledUnityObjects[i];
                ResourceProvider.Return(ref view);
                PooledUnityObjects.RemoveAt(i);
            }

            var iterations = viewDatas.Count;
            for (int i = 0; i < iterations; i++)
            {
                var viewData = viewDatas[i];
                var pooledObject = PooledUnityObjects[i];

                var plateView = pooledObject.GetComponent<LogPlate>();
                // Each reused plate is cleared before it is given its new data.
                plateView.DeInitialize();
                plateView.Initialize(viewData);
            }
        }

        #endregion

        #region Input Logic

        private void OnAttackButtonClick()
        {
            // The null check skips the call when no listener is subscribed.
            if (AttackLogButtonClicked != null)
            {
                AttackLogButtonClicked();
            }
        }

        private void OnDefenceButtonClick()
        {
            if (DefenceLogButtonClicked != null)
            {
                DefenceLogButtonClicked();
            }
        }
        #endregion

        /// <summary>
        /// Only the selected tab shows its fill background and the active text colour, and the
        /// other tab gets the inactive colour.
        /// </summary>
        public void SetTabButtonState(BattleLogType logType)
        {
            AttackFillBackground.TrySetActive(logType == BattleLogType.AttackLogs);
            DefenceFillBackground.TrySetActive(logType == BattleLogType.DefenseLogs);

            AttackText.color = logType == BattleLogType.AttackLogs ? ActiveColor : InactiveColor;
            DefenceText.color = logType == BattleLogType.DefenseLogs ? ActiveColor : InactiveColor;
        }
    }

    /// <summary>
    /// One row of the log list, built by the mediator for each battle. For attack logs, Damage
    /// already holds the stored value scaled by 100.
    /// </summary>
    public class LogPlateData
    {
        public string Name;
        public string StatusText;
        public string Clan;
        public int Cups;
        public bool Victory;
        public int Stars;
        public float Damage;
        public int LootCups;
        public bool Replay;
        public List<LootTypeData> Currencies;
        public List<LogUnitData> Troops;
        public string TimeString;
    }

    public class LootTypeData
    {
        public Sprite Icon;
        public int Amount;
    }

    /// <summary>
    /// Level is the display level, one above the stored troop level.
    /// </summary>
    public class LogUnitData
    {
        public Sprite Icon;
        public int Level;
        public int Amount;
    }
}

/*
 * Lays out the army tab as one grid under a single content transform: trained troop panels, then
 * queued troop panels, then empty placeholder slots that pad the grid. Troop panels are
 * instantiated on demand, reused by index and hidden when not needed while the view is enabled.
 * They are destroyed on disable, so each enable starts from empty lists and asks its listener,
 * through UpdateView, to refill them. An edit toggle shows remove buttons on trained panels, whose
 * clicks are forwarded through RemoveButtonClicked. A text field shows taken against maximum
 * housing space.
 */
using jalnemex.core.extensions;
using jalnemex.core.pools;
using jalnemex.core.ui;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace jalnemex.strategy.scene.userInterface {

    public class TrainingCenterArmyView : SoundView {

        #region Methods

        public event Action<int> RemoveButtonClicked;

        public event Action UpdateView;

        /// <summary>
        /// Must run once per view, after Awake has set GridSize. The empty slots are added under
        /// keys 0 to GridSize - 1, and a second call would add existing keys, which Dictionary.Add
        /// throws on.
        /// </summary>
        public void Initialize(IResourceProvider resources, Dictionary<int, ClickRate> timeMap) {
            ResourceProvider = resources;
            _timeMap = timeMap;
            CreateEmptyPanels();
        }

        protected override void Awake() {
            base.Awake();
            // The grid is square, so a row and column count of 4 gives 16 slots.
            GridSize = _gridRowColumCount * _gridRowColumCount;
            Items = new List<SimpleTroopPanel>();
            ReadyTroops = new List<SimpleTroopPanel>();
        }

        public void SetTroopPanels(List<QueueItem.ViewData> datas) {
            // Stored for FillWithEmptyPanels, which adds it to the queued count.
            _troopActivePanelCount = datas.Count;
            // Only the shortfall is instantiated: with 5 panels held and 3 items, none are made
            // and panels 3 and 4 are hidden.
            int troopPanelsToCreate = datas.Count - ReadyTroops.Count;
            for (int i = 0; i < troopPanelsToCreate; i++) {
                GameObject panelInstance = Instantiate(_troopPanelPrefab);
                panelInstance.transform.SetParent(_troopContentTransform, false);
                SimpleTroopPanel panelObject = panelInstance.GetComponent<SimpleTroopPanel>();
                ReadyTroops.Add(panelObject);
            }
            for (int i = datas.Count; i < ReadyTroops.Count; i++) {
                SimpleTroopPanel panel = ReadyTroops[i];
                if (panel != null && panel.gameObject != null) {
                    panel.gameObject.SetActive(false);
                }
            }
            for (int i = 0; i < datas.Count; i++) {
                QueueItem.ViewData viewData = datas[i];
                SimpleTroopPanel troopPanel = ReadyTroops[i];
                troopPanel.gameObject.SetActive(true);
                troopPanel.Initialize(viewData);
                troopPanel.InitializeTimeMap(_timeMap);
                troopPanel.SetRemoveButtonActive(_editabilityEnabled);
                // ActionAdded stops the remove handler from being attached twice, since panels are
                // reused across calls and across OnEnable.
                if (!troopPanel.ActionAdded) {
                    troopPanel.RemoveButtonClicked += HandleRemoveButtonClicked;
                    troopPanel.ActionAdded = true;
                }
            }
        }

        public void SetIncomingTroops(IList<QueueItem.ViewData> viewDatas) {
            int troopPanelsToCreate = viewDatas.Count - Items.Count;
            for (int i = 0; i < troopPanelsToCreate; i++) {
                GameObject panelInstance = Instantiate(_troopPanelPrefab);
                panelInstance.transform.SetParent(_troopContentTransform, false);
                SimpleTroopPanel panelObject = panelInstance.GetComponent<SimpleTroopPanel>();
                Items.Add(panelObject);
            }
            for (int i = viewDatas.Count; i < Items.Count; i++) {
                SimpleTroopPanel panel = Items[i];
                if (panel != null && panel.gameObject != null) {
                    panel.gameObject.SetActive(false);
                }
            }
            for (int i = 0; i < viewDatas.Count; i++) {
                QueueItem.ViewData viewData = viewDatas[i];
                SimpleTroopPanel troopPanel = Items[i];
                troopPanel.gameObject.SetActive(true);
                // Moving each queued panel to the end places it after the trained panels in the
                // shared content transform.
                troopPanel.transform.SetAsLastSibling();
                troopPanel.Initialize(viewData);
                // Queued troops never show a remove button and, unlike trained panels, get no
                // click rate map.
                troopPanel.SetRemoveButtonActive(false);
            }
        }

        public void CreateEmptyPanels() {
            for (int i = 0; i < GridSize; i++) {
                GameObject panelInstance = Instantiate(_emptyTroopPrefab);
                panelInstance.transform.SetParent(_troopContentTransform, false);
                _emptyPanels.Add(i, panelInstance);
            }
        }

        public void FillWithEmptyPanels(int troopsInProgresCount) {
            int totalTroops = _troopActivePanelCount + troopsInProgresCount;
            // currentRowPosition is how many slots the last row already holds, and nextRowSpace is
            // how many more would complete that row.
            int currentRowPosition = totalTroops % _gridRowColumCount;
            int nextRowSpace = _gridRowColumCount - currentRowPosition;
            // While the troops fit in the grid, empty slots pad it to GridSize: with 16 slots and
            // 6 troops, slots 6 to 15 show and 0 to 5 hide.
            if (totalTroops < GridSize) {
                for (int i = 0; i < _emptyPanels.Count; i++) {
                    GameObject panelObject = _emptyPanels[i];
                    if (i >= totalTroops) {
                        panelObject.gameObject.SetActive(true);
                    } else {
                        panelObject.gameObject.SetActive(false);
                    }
                    // Moving every slot to the end, in key order, keeps the empty slots after all
                    // troop panels.
                    panelObject.transform.SetAsLastSibling();
                }
            } else {
                // Once the troops fill the grid, only enough empty slots show to finish the
                // current row. With 18 troops in rows of 4, the last row holds 2, so 2 slots show;
                // 16 troops give position 0 and a whole row of 4.
                for (int i = 0; i < _emptyPanels.Count; i++) {
                    GameObject panelObject = _emptyPanels[i];
                    if (i < nextRowSpace) {
                        panelObject.gameObject.SetActive(true);
                    } else {
                        panelObject.gameObject.SetActive(false);
                    }
                    panelObject.transform.SetAsLastSibling();
                }
            }
        }

        protected override void OnEnable() {
            base.OnEnable();
            // The listener is asked to rebuild the panels on every enable, because OnDisable
            // destroyed them.
            if (UpdateView != null) {
                UpdateView();
            }

            _editTroopsButton.onClick.AddListener(OnEditTroopsButtonClicked);

            SetEditButtonState();

            if (ReadyTroops != null) {
                for (int i = 0; i < ReadyTroops.Count; i++) {
                    SimpleTroopPanel troop = ReadyTroops[i];
                    if (!troop.ActionAdded) {
                        troop.RemoveButtonClicked += HandleRemoveButtonClicked;
                        troop.ActionAdded = true;
                    }
                }
            }
        }

        protected override void OnDisable() {
            base.OnDisable();

            _editTroopsButton.onClick.RemoveListener(OnEditTroopsButtonClicked);
            // Edit mode is switched off on disable, so the view reopens with remove buttons hidden
            // and the edit button shown.
            _editabilityEnabled = false;
            UpdateEditabilityInTroopPanels();

            if (ReadyTroops != null) {
                for (int i = 0; i < ReadyTroops.Count; i++) {
                    SimpleTroopPanel troop = ReadyTroops[i];
                    if (troop.ActionAdded) {
                        troop.RemoveButtonClicked -= HandleRemoveButtonClicked;
                        troop.ActionAdded = false;
                    }
                }
            }

            // Trained and queued panels are destroyed and their lists cleared, so the next fill
            // instantiates afresh; the empty slots are kept.
            foreach (var item in Items) {
                item.gameObject.Destroy();
            }
            Items.Clear();

            foreach (var item in ReadyTroops) {
                item.gameObject.Destroy();
            }
            ReadyTroops.Clear();
        }

        private void OnEditTroopsButtonClicked() {
            // Flips edit mode and applies it to every trained panel; the edit button is shown only
            // while edit mode is off.
            _editabilityEnabled = !_editabilityEnabled;
            SetEditButtonState();
            UpdateEditabilityInTroopPanels();
        }

        private void SetEditButtonState() {
            _editTroopsButton.gameObject.TrySetActive(!_editabilityEnabled);
        }

        private void HandleRemoveButtonClicked(int entityID) {
            if (RemoveButtonClicked != null) {
                RemoveButtonClicked(entityID);
            }
        }

        private void UpdateEditabilityInTroopPanels() {
            for (int i = 0; i < ReadyTroops.Count; i++) {
                SimpleTroopPanel troopPanel = ReadyTroops[i];
                troopPanel.SetRemoveButtonActive(_editabilityEnabled);
            }
        }

        internal void SetTakenAndMaximumHousingSpace(int takenHousingSpace, int maximumHousingSpace) {
            UpdateTakenHousingSpace(takenHousingSpace);
            UpdateMaximumHousingSpace(maximumHousingSpace);
        }

        internal void UpdateMaximumHousingSpace(int maximumHousingSpace) {
            _maximumHousingSpace = maximumHousingSpace;
            UpdateCapacityTextFieldText();
        }

        internal void UpdateTakenHousingSpace(int takenHousingSpace) {
            _takenHousingSpace = takenHousingSpace;
            UpdateCapacityTextFieldText();
        }

        private void UpdateCapacityTextFieldText() {
            // Shows taken over maximum, so 12 and 20 give 12/20; each setter rewrites the whole
            // text.
            _capacityTextField.text = string.Format("{0}/{1}", _takenHousingSpace, _maximumHousingSpace);
        }

        #endregion Methods

        #region Fields

        [SerializeField] private GameObject _troopPanelPrefab;
        [SerializeField] private GameObject _emptyTroopPrefab;
        [SerializeField] private Transform _troopContentTransform;
        [SerializeField] private Button _editTroopsButton;
        [SerializeField] private TextMeshProUGUI _capacityTextField;
        /// <summary>
        /// Serves as both the row length and the column count of the grid.
        /// </summary>
        [SerializeField] private int _gridRowColumCount;
        /// <summary>
        /// Items holds the queued troop panels and ReadyTroops the trained ones; both are reused by
        /// index and grow as needed.
        /// </summary>
        protected List<SimpleTroopPanel> Items;
        protected List<SimpleTroopPanel> ReadyTroops;
        private bool _editabilityEnabled;
        protected IResourceProvider ResourceProvider;
        private Dictionary<int, ClickRate> _timeMap;
        /// <summary>
        /// Empty slot objects keyed 0 to GridSize - 1, created in Initialize.
        /// </summary>
        private Dictionary<int, GameObject> _emptyPanels = new Dictionary<int, GameObject>();
        protected IList<PooledUnityObject> PooledUnityObjects;
        private int GridSize;
        private int _troopActivePanelCount;
        private int _maximumHousingSpace;
        private int _takenHousingSpace;

        #endregion Fields
    }
}

/*
 * Runs the train-troops tab. It fills a fixed array of TroopPanel instances from a list of
 * TroopPanelData, re-raises their click events as its own events, and shows housing capacity.
 * Click relaying is wired only while the view is enabled. The housing setters only store numbers;
 * the capacity text changes only when UpdateTextFields runs, so callers set the values first and
 * then call it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using jalnemex.strategy.entity;
using jalnemex.core.ui;

namespace jalnemex.strategy.scene.userInterface
{
	public class TrainingCenterTrainTroopsView : SoundView
	{
		public event Action<EntityType,int> ArmyEntityClicked;
		public event Action<EntityType> InfoButtonClicked;
		public event Action<EntityType> LockedButtonClicked;

        [SerializeField]
        private TroopPanel[] _troopPanels;

        [SerializeField]
        private TextMeshProUGUI _capacityTextField;

		private int _takenTrainingCenterHousingSpace;
        private int _maximumTrainingCenterHousingSpace;

        #region View functions
        /// <summary>
        /// Panels beyond datas.Count are hidden, and the first datas.Count panels are initialized
        /// in order. For example, with 6 panels and 4 entries, panels 0–3 are shown and filled and
        /// panels 4–5 are hidden. datas.Count must not exceed the panel count, because the second
        /// loop indexes _troopPanels with every entry index.
        /// </summary>
        public void SetViewData(List<TroopPanelData> datas)
        {
            for(int i = 0; i < _troopPanels.Length; i++)
            {
                TroopPanel panel = _troopPanels[i];
                panel.gameObject.SetActive(i < datas.Count);
            }

            for (int i = 0; i < datas.Count; i++)
            {
                TroopPanelData data = datas[i];
                TroopPanel panel = _troopPanels[i];
                panel.Initialize(data);
            }
        }
        #endregion

        #region Prefab events

        /// <summary>
        /// Every panel in the array is subscribed, including hidden ones; OnDisable removes the
        /// same three handlers from each panel.
        /// </summary>
        protected override void OnEnable()
        {
            base.OnEnable();
            for(int i = 0; i < _troopPanels.Length; i++)
            {
                _troopPanels[i].TroopButtonClicked += HandleTroopButtonClicked;
                _troopPanels[i].InfoButtonClicked += HandleInfoButtonClicked;
                _troopPanels[i].LockedTroopButtonClicked += HandleLockedButtonClicked;
            }
        }

        private void OnDisable()
        {
            for(int i = 0; i < _troopPanels.Length; i++)
            {
                _troopPanels[i].TroopButtonClicked -= HandleTroopButtonClicked;
                _troopPanels[i].InfoButtonClicked -= HandleInfoButtonClicked;
                _troopPanels[i].LockedTroopButtonClicked -= HandleLockedButtonClicked;
            }
        }

		/// <summary>
		/// Renames the panel's TroopButtonClicked to ArmyEntityClicked and keeps the type and count
		/// unchanged.
		/// </summary>
		void HandleTroopButtonClicked(EntityType entityType, int count)
		{
			if (ArmyEntityClicked != null)
			{
				ArmyEntityClicked(entityType, count);
			}
		}

		void HandleInfoButtonClicked(EntityType entityType)
		{
			if (InfoButtonClicked != null)
			{
				InfoButtonClicked(entityType);
			}
		}

		void HandleLockedButtonClicked(EntityType entityType)
		{
			if (LockedButtonClicked != null)
			{
				LockedButtonClicked(entityType);
			}
		}
		#endregion

		#region Housing space
		/// <summary>
		/// Only stores both values; the text updates when UpdateTextFields is called.
		/// </summary>
		internal void SetTakenAndMaximumTrainingCenterHousingSpace(int takenHousingSpace, int maximumHousingSpace)
		{
			UpdateTakenTrainingCenterHousingSpace(takenHousingSpace);
			UpdateTrainingCenterMaximumHousingSpace(maximumHousingSpace);
		}

		internal void UpdateTakenTrainingCenterHousingSpace(int takenHousingSpace)
		{
			_takenTrainingCenterHousingSpace = takenHousingSpace;
		}

		internal void UpdateTrainingCenterMaximumHousingSpace(int maximumHousingSpace)
		{
			_maximumTrainingCenterHousingSpace = maximumHousingSpace;
		}

        internal void UpdateTextFields()
        {
            UpdateCapacityTextFieldText();
        }
        /// <summary>
        /// Formats "taken/maximum", so taken 12 and maximum 20 display as "12/20".
        /// </summary>
        private void UpdateCapacityTextFieldText()
		{
            _capacityTextField.text = string.Format("{0}/{1}", _takenTrainingCenterHousingSpace, _maximumTrainingCenterHousingSpace);
		}
        #endregion

        /// <summary>
        /// Calls Invalidate on every panel, which in turn calls InvalidateCoroutine on each panel's
        /// repeatable button, hidden panels included.
        /// </summary>
        internal void InvalidateTroopPanels() {
            for (int i = 0; i < _troopPanels.Length; i++)
            {
                TroopPanel o = _troopPanels[i];
                o.Invalidate();
            }
        }

        /// <summary>
        /// The same dictionary instance goes to every panel, so all panels share one click-rate
        /// map.
        /// </summary>
        internal void InitializeTroopsTimeMap(Dictionary<int, ClickRate> timeMap)
        {
            for (int i = 0; i < _troopPanels.Length; i++)
            {
                TroopPanel o = _troopPanels[i];
                o.InitializeTimeMap(timeMap);
            }
        }
	}

    /// <summary>
    /// The input for one TroopPanel. Locked picks the locked or unlocked layout. Active and
    /// IsAffordable pick the price colour.
    /// </summary>
    public class TroopPanelData
    {
        public EntityType Type { get; set; }
        public int EntityID;
        public Sprite Icon, CurrencyIcon;
        public int Level;
        public int Price;
        public bool Locked, Active, IsAffordable;
    }
}

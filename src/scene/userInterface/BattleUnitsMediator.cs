/*
 * Builds the per-type troop panel data for the battle screen and keeps it current. OnRegister
 * fills one dictionary of unit lists per entity type through UnitService, selects the first type's
 * entity, and pushes view data. That dictionary is filled once and reused: every unit count change
 * or army selection rebuilds the view data from it. Clicks on panels are forwarded as
 * SelectArmyEntitySignal with the entity ID.
 */
using jalnemex.core.extensions;
using jalnemex.strategy.army;
using jalnemex.strategy.army.controller;
using jalnemex.strategy.entity;
using jalnemex.strategy.services;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace jalnemex.strategy.scene.userInterface
{
	public class BattleUnitsMediator : strange.extensions.mediation.impl.Mediator
	{
		/// <summary>
		/// Filled once in OnRegister; SetViewDatas reads and trims these lists on every rebuild.
		/// </summary>
		private Dictionary<EntityType, List<UnitRuntimeData>> battleUnits;

		[Inject] public BattleUnitsView View { get; set; }

		[Inject] public EntitySetModel EntitySetModel { get; set; }

		[Inject] public EntityInfoViewSetModel EntityInfoViewSetModel { get; set; }

		[Inject] public UnitService UnitService { get; set; }
		
		[Inject] public BattleBaseUnitService BattleBaseUnitService { get; set; }

		[Inject] public UnitCountUpdatedSignal UnitCountUpdatedSignal { get; set; }

		[Inject] public ArmyEntitySelectedSignal ArmyEntitySelectedSignal { get; set; }

		[Inject] public SelectArmyEntitySignal SelectArmyEntitySignal { get; set; }

		[Inject] public Selection Selection { get; set; }

		[Inject] public AtlasHelper AtlasHelper { get; set; }

		public override void OnRegister()
		{
			battleUnits = new Dictionary<EntityType, List<UnitRuntimeData>>();
			UnitService.FillBattleUnitData(battleUnits, UnitType.None);
			// First() throws on an empty dictionary, so FillBattleUnitData must add at least one
			// entity type.
			InitializeFirstSelection(battleUnits.Keys.First());
			SetViewDatas();
			View.TroopsSelected += ViewOnTroopsSelected;
			UnitCountUpdatedSignal.AddListener(OnUnitCountChanged);
			ArmyEntitySelectedSignal.AddListener(HandleArmyEntitySelectedSignal);
		}

		private void OnUnitCountChanged()
		{
			SetViewDatas();
		}
		
		private void HandleArmyEntitySelectedSignal(int troopID)
		{
			SetViewDatas();
		}

		private void SetViewDatas()
		{
			var viewDatas = new List<BattleUnitsView.ViewData>();
			foreach (var battleUnitPair in battleUnits)
			{
				var entityType = battleUnitPair.Key;
				var unitRuntimeDatas = battleUnitPair.Value;
				// Entries with UnitType.AgressiveAttack are dropped from the stored list before it
				// is counted.
				unitRuntimeDatas.Remove(x => x.UnitType == UnitType.AgressiveAttack);
				var commonUnitData = UnitService.GetCommonMutableEntityByType(entityType);
				// Types with no common mutable entity produce no panel, so there can be fewer view
				// data entries than dictionary keys.
				if(commonUnitData == null)
					continue;
				
				var level = commonUnitData.Level;

				Sprite sprite = null;
				// A missing icon leaves sprite null rather than failing.
				var entityIconImmutableModel = EntityInfoViewSetModel.EntityIcons.TryGet(entityType);
				if (entityIconImmutableModel != null)
				{
					sprite = AtlasHelper.GetSprite(entityIconImmutableModel.Path);
				}

				var newViewData = new BattleUnitsView.ViewData
				{
					Count = unitRuntimeDatas.Count,
					EntityId = commonUnitData.ID,
					Level = level + 1,
					TroopIcon = sprite,
					Selected = commonUnitData.ID == Selection.SelectedUnit
				};
				viewDatas.Add(newViewData);
			}
			View.SetViewDatas(viewDatas);
		}

		private void ViewOnTroopsSelected(int entityId)
		{
			SelectArmyEntitySignal.Dispatch(entityId);
		}

		private void InitializeFirstSelection(EntityType type)
		{
			var commonMutableEntityByType = UnitService.GetCommonMutableEntityByType(type);

			if (commonMutableEntityByType != null)
			{
				Selection.SelectedUnit = commonMutableEntityByType.ID;
			}
		}

		public override void OnRemove()
		{
			View.TroopsSelected -= ViewOnTroopsSelected;
			UnitCountUpdatedSignal.RemoveListener(OnUnitCountChanged);
			ArmyEntitySelectedSignal.RemoveListener(HandleArmyEntitySelectedSignal);
		}
	}
}

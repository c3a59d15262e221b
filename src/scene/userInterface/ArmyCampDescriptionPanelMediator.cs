/*
 * Builds the army camp panel's troop list: one entry for each battle unit type that currently has
 * units, with its count, displayed level and icon. OnRegister subscribes to the view's remove
 * event and to UnitCountUpdatedSignal, then fills the list at once. Each count update rebuilds the
 * whole list from scratch. Remove clicks from the view are passed on unchanged as
 * RemoveArmyEntitySignal with the entity ID. OnRemove undoes both subscriptions, so the two
 * methods must stay in step.
 */
using jalnemex.core.extensions;
using jalnemex.core.pools;
using jalnemex.core.repositories;
using jalnemex.strategy.army;
using jalnemex.strategy.army.controller;
using jalnemex.strategy.entity;
using jalnemex.strategy.scene;
using jalnemex.strategy.services;
using strange.extensions.mediation.impl;

namespace jalnemex.strategy.scene.userInterface
{
    public class ArmyCampDescriptionPanelMediator : Mediator
    {
        [Inject] public ArmyCampDescriptionPanelView View { get; set; }
        [Inject] public EntityInfoViewSetModel EntityInfoSetModel { get; set; }
        [Inject] public RemoveArmyEntitySignal RemoveArmyEntitySignal { get; set; }
        [Inject] public IReadOnlyRepository<UnitData> UnitImmutableModels { get; set; }
        [Inject] public ICrudRepository<UnitRuntimeData> UnitMutableModels { get; set; }
        [Inject] public AtlasHelper AtlasHelper { get; set; }
        [Inject] public UnitCountUpdatedSignal UnitCountUpdatedSignal { get; set; }
        [Inject] public UnitService UnitService { get; set; }
        [Inject] public IComponentRepository<UnitTypeData, EntityType> UnitTypeDatas { get; set; }
        
        public override void OnRegister()
        {
            View.RemoveButtonClicked += HandleRemoveButtonClicked;
            UnitCountUpdatedSignal.AddListener(HandleArmyEntityCountChangedSignal);
            SetViewData();
        }

        private void HandleArmyEntityCountChangedSignal()
        {
            SetViewData();
        }

        /// <summary>
        /// For each battle unit type that has a UnitTypeData, borrows a pooled list, fills it with
        /// units for that data's ID, and adds an entry only if the list is non-empty. Entries keep
        /// the order returned by GetBattleUnitTypes.
        /// </summary>
        private void SetViewData()
        {
            var data = new System.Collections.Generic.List<QueueItem.ViewData>();
            var battleUnitTypes = UnitService.GetBattleUnitTypes();

            foreach (var unitType in battleUnitTypes)
            {
                if (!UnitTypeDatas.ExistsByOwner(unitType))
                {
                    continue;
                }

                var model = UnitTypeDatas.GetByOwner(unitType);
                // The icon model is only dereferenced inside the non-empty branch below.
                var iconModel = EntityInfoSetModel.EntityIcons.TryGet(unitType);
                var units = ListPool<UnitRuntimeData>.Allocate();
                var hasUnits = UnitService.GetUnitsByMutableEntityId(model.ID, units);

                if (!units.IsNullOrEmpty())
                {
                    var icon = iconModel.Path;
                    
                    // Level is shown one-based, so a stored level of 0 appears as 1.
                    data.Add(new QueueItem.ViewData
                    {
                        CountText = units.Count,
                        ID = model.ID,
                        Level = model.Level + 1,
                        Icon = AtlasHelper.GetSprite(icon)
                    });
                }
                
                // Freed on every pass, including when no entry was added, so each Allocate has a
                // matching Free.
                ListPool<UnitRuntimeData>.Free(ref units);
            }

            View.UpdateData(data);
        }

        public override void OnRemove()
        {
            View.RemoveButtonClicked -= HandleRemoveButtonClicked;
            UnitCountUpdatedSignal.RemoveListener(HandleArmyEntityCountChangedSignal);
        }

        private void HandleRemoveButtonClicked(int entityID)
        {
            RemoveArmyEntitySignal.Dispatch(entityID);
        }
    }
}

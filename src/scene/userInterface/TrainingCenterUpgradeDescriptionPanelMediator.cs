/*
 * Previews the units the training center unlocks at its next level. It finds the first
 * TrainingCenter among all entity instances, not the selected entity. If one exists and is below
 * its maximum level, it looks up the unlock data for level + 1 and passes one icon-and-type entry
 * per unit to the view. An info click on any panel selects that unit type and opens the army
 * entity info screen.
 */
using System.Collections.Generic;
using System.Linq;
using jalnemex.core.extensions;
using jalnemex.core.repositories;
using jalnemex.strategy.army;
using jalnemex.strategy.army.controller;
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.upgrade;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace jalnemex.strategy.scene.userInterface
{
    public class TrainingCenterUpgradeDescriptionPanelMediator : Mediator
    {
        [Inject]
        public TrainingCenterUpgradeDescriptionPanelView View { get; set; }

        [Inject]
        public IComponentRepository<UnitUnlockData, int> UnitUnlockDatas { get; set; }

        [Inject]
        public EntityInfoViewSetModel EntityInfoSetModel { get; set; }

        [Inject]
        public AtlasHelper AtlasHelper { get; set; }

        [Inject]
        public EntitySetModel EntitySetModel { get; set; }

        [Inject]
        public SelectArmyTroopTypeSignal SelectArmyTroopTypeSignal { get; set; }

        [Inject]
        public UIControllerNew UIController { get; set; }

        [Inject]
        public EntityUpgradeSetModel EntityUpgradeSetModel { get; set; }

        public override void OnRegister()
        {
            // FirstOrDefault returns null when no training center exists; the null checks below
            // then skip the preview.
            var trainingCenter = EntitySetModel.EntityInstances.Values.FirstOrDefault(x => x.Type == EntityType.TrainingCenter);
            // The upgrade description is only looked up when a training center was found.
            EntityUpgradeImmutableModel trainingCenterModel = trainingCenter != null
                ? EntityUpgradeSetModel.GetEntityUpgradeDescription(trainingCenter.Type)
                : null;

            if (trainingCenter != null && trainingCenterModel != null)
            {
                bool maxLevelReached = trainingCenterModel.IsMaxLevelReached(trainingCenter.Level);

                if (!maxLevelReached)
                {
                    // Unlock data is keyed by level; for example, a level 2 center reads the units
                    // for level 3.
                    var newData = UnitUnlockDatas.GetByOwner(trainingCenter.Level + 1);
                    var units = newData.Units;
                    var dataList = new List<TrainingCenterUpgradePanelData>();

                    // The order of units here is the order in which panels are filled in the view.
                    for (int i = 0; i < units.Count; i++)
                    {
                        var type = units[i];
                        var model = EntityInfoSetModel.EntityIcons.TryGet(type);

                        var data = new TrainingCenterUpgradePanelData
                        {
                            TroopImage = AtlasHelper.GetSprite(model.Path),
                            EntityType = type
                        };

                        dataList.Add(data);
                    }

                    View.UpdateData(dataList);
                }
            }

            // Subscribed whether or not any panel data was sent.
            View.OnInfoButtonClicked += HanldeInfoButtonClicked;
        }

        public override void OnRemove()
        {
            View.OnInfoButtonClicked -= HanldeInfoButtonClicked;
        }

        private void HanldeInfoButtonClicked(EntityType entityType)
        {
            SelectArmyTroopTypeSignal.Dispatch(entityType);
            UIController.Show(UserInterfaceStateType.ArmyEntityInfo);
        }
    }
}

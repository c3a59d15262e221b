/*
 * Quest that completes once the player has at least a set number of units of one type. Setup reads
 * the type and amount from the quest data, Register listens for unit-count changes, and each
 * change rechecks the live count and reports done.
 */
using jalnemex.strategy.army.controller;
using jalnemex.strategy.entity;
using jalnemex.strategy.scene.userInterface;
using jalnemex.strategy.services;
using System;

namespace jalnemex.strategy.missions
{
    public class HelpTrainTroopsQuest : Task
    {
		[Inject] public EntitySetModel EntitySetModel { get; set; }
		[Inject] public UnitService UnitService { get; set; }
		[Inject] public UnitCountUpdatedSignal UnitSpawnSignal { get; set; }
		[Inject] public UIControllerNew UIController { get; set; }

		private EntityType _troopType;
		private int _troopCount;

		public HelpTrainTroopsQuest()
        {

        }

		public override void Setup()
		{
			string troopType = _data["troop"].ToString();
			// int.Parse throws on a non-numeric amount, and Enum.Parse throws on a troop name that
			// isn't an EntityType member (the match is case-sensitive).
			_troopCount = int.Parse(_data["amount"].ToString());
			_troopType = (EntityType) Enum.Parse(typeof(EntityType), troopType);
		}

		public override void Register()
		{
			UnitSpawnSignal.AddListener(HandleUnitSpawned);
		}

		public override void Unregister() {
			UnitSpawnSignal.RemoveListener(HandleUnitSpawned);
			UIController.Hide(UserInterfaceStateType.TrainingCenter);
		}

		public override bool IsCompleted()
		{
			int count = UnitService.GetUnitsCount(_troopType);
			return count >= _troopCount;
		}

		private void HandleUnitSpawned()
		{
			if(IsCompleted()) {
				OnDone(this);
			}
		}
    }
}

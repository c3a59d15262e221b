/*
 * Creates a new, empty single-player battle for the debug panel. It takes the ID after the model's
 * current maximum and stores a BattleEntry with no entities, loot or trophies under that ID. It
 * also stores a locked BattleMutableModel with no stars under the same ID. It then selects that
 * level and sends the created signal, in that order.
 */
using jalnemex.strategy.scene.battlesite;
using jalnemex.strategy.scene.userInterface;
using strange.extensions.command.impl;
using UnityEngine;


namespace jalnemex.strategy.scene.test
{
    public class CreateSinglePlayerBattleEntryCommand : Command
    {
        [Inject]
        public singlePlayerBattleSite.SinglePlayerBattleSetModel SinglePlayerBattleSetModel { get; set; }

        [Inject]
        public SelectLevelSignal SelectLevelSignal { get; set; }
        
        [Inject]
        public SinglePlayerEntryCreatedSignal SinglePlayerEntryCreatedSignal { get; set; }
		
        public override void Execute()
        {
            Debug.LogError("CreateSinglePlayerBattleEntryCommand::");
            
            // Example: if GetMaxID returns 4, the new battle gets ID 5 and the name "Level 5".
            int newID = SinglePlayerBattleSetModel.GetMaxID()  + 1;
            
            BattleEntry battleEntry = new BattleEntry
            {
                id = newID,
                name = $"Level {newID}",
                trophyPenalty = 0,
                trophyReward = 0,
                entities = new BattleEntityEntry[0],
                entityLoot = new BattleEntityLootEntry[0],
            };

            // Both adds are guarded, so an entry already stored under newID is kept and no
            // duplicate key is added.
            if (!SinglePlayerBattleSetModel.Battles.ContainsKey(newID))
            {
                SinglePlayerBattleSetModel.Battles.Add(newID, battleEntry);
            }
            
            BattleMutableModel instanceModel = new BattleMutableModel
            {
                ID = newID,
                StarsEarned = 0,
                Locked = true,
                AvailableEntityLoot = new BattleEntityLootEntry[0]
            };
            
            if (!SinglePlayerBattleSetModel.Instances.ContainsKey(newID))
            {
                SinglePlayerBattleSetModel.Instances.Add(newID, instanceModel);
            }
            
            SelectLevelSignal.Dispatch(newID);

            SinglePlayerEntryCreatedSignal.Dispatch();
        }
    }
}

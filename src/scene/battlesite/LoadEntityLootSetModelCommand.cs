/*
 * Builds a new instances dictionary from the battle entry's loot rows, with one model per entity
 * id and the amounts for each currency added together.
 */
using System.Collections.Generic;
using jalnemex.strategy.entity.loot;
using strange.extensions.command.impl;

namespace jalnemex.strategy.scene.battlesite
{
    /// <summary>
    /// Replaces the battle base's loot with the loaded battle entry's: the amounts of each entity,
    /// added up by currency.
    /// </summary>
    public class LoadEntityLootSetModelCommand : Command
    {
        [Inject]
        public BattleEntry BattleEntry { get; set; }

        [Inject]
        public EntityLootSetModel EntityLootSetModel { get; set; }

        public override void Execute()
        {
            // A new dictionary is assigned rather than the old one cleared, so any code still
            // holding the old one keeps its contents.
            EntityLootSetModel.Instances = new Dictionary<int, EntityLootMutableModel>();
            for (int i = 0; i < BattleEntry.entityLoot.Length; i++)
            {
                var entry = BattleEntry.entityLoot[i];
                EntityLootMutableModel loot;
                if (!EntityLootSetModel.Instances.TryGetValue(entry.id, out loot))
                {
                    loot = new EntityLootMutableModel(entry.id);
                    EntityLootSetModel.Instances.Add(entry.id, loot);
                }

                int amount;
                // amount stays 0 for a currency not seen yet. For example, rows of 30 and 20 of
                // one currency for the same id give 50.
                loot.Currencies.TryGetValue(entry.type, out amount);
                loot.Currencies[entry.type] = amount + entry.amount;
            }
        }
    }
}

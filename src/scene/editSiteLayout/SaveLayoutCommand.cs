/*
 * Copies the current entity layout and loot into the selected single-player battle entry, then
 * writes all battles as JSON to the battle descriptions resource. Each entity becomes its id,
 * level, type and integer coordinates. Loot becomes one entry per entity and currency with a
 * positive amount. Nothing is built or saved when no battle is selected. The whole battle set is
 * serialized, so the written text covers every battle, not just the edited one.
 */
using jalnemex.core.collections;
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.obstacle;
using jalnemex.strategy.scene.battlesite;
using jalnemex.strategy.scene.singlePlayerBattleSite;
using jalnemex.strategy.services;
using LitJson;
using strange.extensions.command.impl;
using System.Linq;
using UnityEngine.Networking;
using jalnemex.strategy.entity.loot;
using jalnemex.strategy.currency;
using System.Collections.Generic;
using System.Text;

namespace jalnemex.strategy.scene.editSiteLayout
{
    public class SaveLayoutCommand : Command
    {
        #region Dependency

        [Inject]
        public BattleSerializer BattleSerializer { get; set; }
        [Inject]
        public SinglePlayerBattleSetModel SinglePlayerBattleSetModel { get; set; }
        [Inject]
        public EntitySetModel EntitySetModel { get; set; }
        [Inject]
        public EntityLootSetModel EntityLootSetModel { get; set; }
        [Inject]
        public ResourceSaverService ResourceSaverService { get; set; }

        #endregion

        #region methods

        public override void Execute()
        {
            BattleEntry battleEntry = SinglePlayerBattleSetModel.GetSelectedBattleEntry();

            if (battleEntry != null)
            {
                List<BattleEntityEntry> entityBattleEntries = new List<BattleEntityEntry>();
                foreach (var instance in EntitySetModel.EntityInstances)
                {
                    int entityID = instance.Key;
                    EntityMutableModel entityModel = instance.Value;
                    // Coordinates are cast to int, which truncates toward zero; for example, (3.7,
                    // -1.2) is saved as x 3, y -1.
                    UnityEngine.Vector2 coordinates = entityModel.Coordinates;

                    if (EntitySetModel.EntityInstances.ContainsKey(entityID))
                    {
                        EntityMutableModel entityInstance = EntitySetModel.EntityInstances[entityID];

                        BattleEntityEntry entityBattleEntry = new BattleEntityEntry
                        {
                            id = entityID,
                            level = entityInstance.Level,
                            type = entityInstance.Type,
                            x = (int)coordinates.x,
                            y = (int)coordinates.y
                        };

                        // Contains uses the entry type's Equals, so only an entry equal to one
                        // already added is skipped.
                        if (!entityBattleEntries.Contains(entityBattleEntry))
                            entityBattleEntries.Add(entityBattleEntry);
                    }
                }

                // The entity array is replaced whole, so entities no longer in the model drop out
                // of the saved battle.
                battleEntry.entities = entityBattleEntries.ToArray();

                List<BattleEntityLootEntry> entityLootBattleEntries = new List<BattleEntityLootEntry>();

                foreach (var instance in EntityLootSetModel.Instances)
                {
                    int entityID = instance.Key;
                    EntityLootMutableModel entityLootModel = instance.Value;

                    foreach (var currencyLootInstance in entityLootModel.Currencies)
                    {
                        CurrencyType currencyType = currencyLootInstance.Key;
                        int amount = currencyLootInstance.Value;

                        // Zero and negative amounts are left out; for example, an entity with two
                        // currencies at 50 and 0 yields a single loot entry.
                        if (amount > 0)
                        {
                            BattleEntityLootEntry entityLootBattleEntry = new BattleEntityLootEntry
                            {
                                id = entityID,
                                type = currencyType,
                                amount = amount
                            };

                            if (!entityLootBattleEntries.Contains(entityLootBattleEntry))
                                entityLootBattleEntries.Add(entityLootBattleEntry);
                        }
                    }
                }

                // Loot is also replaced whole, after the entities, and only then is the file
                // written.
                battleEntry.entityLoot = entityLootBattleEntries.ToArray();

                Save();
            }
        }

        private void Save()
        {
            StringBuilder stringBuilder = new StringBuilder();

            JsonWriter writer = new JsonWriter(stringBuilder);
            // The output is indented. Its root is an object with one battles property holding
            // every battle as an array.
            writer.PrettyPrint = true;
            writer.WriteObjectStart();
            writer.WritePropertyName("battles");
            // LitJson maps the array of battle values, so the written fields are those of the
            // battle entry type, including the entities and entityLoot just set.
            JsonMapper.ToJson(SinglePlayerBattleSetModel.Battles.Values.ToArray(), writer);
            writer.WriteObjectEnd();

            // The finished JSON text goes to the saver under the single-player battle descriptions
            // resource type.
            ResourceSaverService.SaverFileString(jalnemex.strategy.strings.ResourceType.SinglePlayerBattleDescriptions, stringBuilder.ToString());
        }

        #endregion
    }
}

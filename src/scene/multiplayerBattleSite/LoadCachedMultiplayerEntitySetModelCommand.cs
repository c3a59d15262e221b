/*
 * Builds the BattleEntry entity list from two parts of the current cached battle. EntityModels
 * rows give ID, type and level; EntityViewModels rows give ID and x, y coordinates. Each entity
 * row is paired with the view row that has the same ID, and the combined values become one
 * BattleEntityEntry.
 */
using jalnemex.strategy.entity;
using jalnemex.strategy.scene.battlesite;
using strange.extensions.command.impl;
namespace jalnemex.strategy.scene.multiplayerBattleSite
{
    public class LoadCachedMultiplayerEntitySetModelCommand : Command
    {
        private enum EntityEntryColumns
        {
            ID,
            Type,
            Level
        }
        private enum EntityViewEntryColumns
        {
            ID,
            X,
            Y
        }

        [Inject]
        public BattleCacheService BattleCacheService { get; set; }

        [Inject]
        public battlesite.BattleEntry BattleEntry { get; set; }

        [Inject]
        public CSVFileParserService CSVFileParserService { get; set; }

        [Inject]
        public EnumParser EnumParser { get; set; }

        public override void Execute()
        {
            DeserializeEntityEnties(BattleCacheService.LoadFile(strings.ResourceType.EntityModels), BattleCacheService.LoadFile(strings.ResourceType.EntityViewModels), BattleEntry);
        }

        private void DeserializeEntityEnties(string data, string dataView, BattleEntry entry)
        {
            var entityData = CSVFileParserService.GetRowDataListFromDataString(data, false);
            var entityViewData = CSVFileParserService.GetRowDataListFromDataString(dataView, false);

            // One entry is made per entity row, in entity-row order; view rows only supply
            // coordinates.
            entry.entities = new BattleEntityEntry[entityData.Count];
            int entityID;
            int entityViewID;
            EntityType type;
            int level;
            int xCoordinate;
            int yCoordinate;
            string[] entityValues;
            string[] entityViewValues;

            for (int i = 0; i < entityData.Count; i++)
            {
                entityValues = entityData[i];
                // The view row at the same index is tried first, so there must be at least as many
                // view rows as entity rows. When its ID differs, the inner loop scans view rows
                // from the start until one matches. For entity ID 7 at index 0 with view IDs [5,
                // 7, 9], row 0 fails, the scan reads 5 then 7, and it stops on row 1.
                entityViewValues = entityViewData[i];

                entityID = int.Parse(entityValues[(int)EntityEntryColumns.ID]);

                entityViewID = int.Parse(entityViewValues[(int)EntityViewEntryColumns.ID]);
                for (int j = 0; j < entityViewData.Count && entityID != entityViewID; j++)
                {
                    entityViewValues = entityViewData[j];
                    entityViewID = int.Parse(entityViewValues[(int)EntityViewEntryColumns.ID]);
                }

                // The type is resolved from its name through EnumParser. Level, x and y are parsed
                // as integers, so a non-numeric field throws FormatException.
                type = EnumParser.GetEnumElementFromName<EntityType>(entityValues[(int)EntityEntryColumns.Type]);
                level = int.Parse(entityValues[(int)EntityEntryColumns.Level]);
                xCoordinate = int.Parse(entityViewValues[(int)EntityViewEntryColumns.X]);
                yCoordinate = int.Parse(entityViewValues[(int)EntityViewEntryColumns.Y]);

                entry.entities[i] = new BattleEntityEntry()
                {
                    id = entityID,
                    type = type,
                    level = level,
                    x = xCoordinate,
                    y = yCoordinate
                };
            }
        }
    }
}

/*
 * Loads construction data for all entity types from two resource files when Initialize is called,
 * which must happen before any lookup. The first file gives one construction description per
 * entity type, and the second maps entity types to a dialog type. Both files go through the CSV
 * parser, and each row becomes a dictionary entry keyed by entity type.
 */
using System.Collections.Generic;
using jalnemex.strategy.services;
using jalnemex.strategy.strings;
using UnityEngine;

namespace jalnemex.strategy.entity.construction
{
    public class EntityConstructionSetModel
    {
        public Dictionary<EntityType, EntityConstructionImmutableModel> EntityConstructionDescriptions;

        [Inject]
        public CSVFileParserService CSVFileParserService { get; set; }

        [Inject]
        public ResourceLoaderService ResourceLoaderService { get; set; }

        [Inject]
        public EnumParser EnumParser { get; set; }

        public Dictionary<EntityType, DialogType> EntityTypeToDialogType;

        public void Initialize()
        {
            // Both files are read with the same parser option, and each parse builds a new
            // dictionary that replaces the previous one.
            List<string[]> rowDataList = CSVFileParserService.GetRowDataListFromDataString(ResourceLoaderService.LoadFile(ResourceType.EntityConstructionDescriptions), true);
            ParseEntityConstructionDescriptions(rowDataList);

            rowDataList = CSVFileParserService.GetRowDataListFromDataString(ResourceLoaderService.LoadFile(ResourceType.ConstructionDialog), true);
            ParseConstructionDialogs(rowDataList);
        }

        private void ParseEntityConstructionDescriptions(List<string[]> list)
        {
            EntityConstructionDescriptions = new Dictionary<EntityType, EntityConstructionImmutableModel>();

            EntityConstructionImmutableModel entityConstructionModel;
            foreach (string[] entry in list)
            {
                entityConstructionModel = new EntityConstructionImmutableModel(entry, this.EnumParser);
                // Dictionary.Add throws on a repeated key, so each entity type may appear only
                // once per file.
                EntityConstructionDescriptions.Add(entityConstructionModel.EntityType, entityConstructionModel);
            }
        }
        
        private void ParseConstructionDialogs(List<string[]> list)
        {
            EntityTypeToDialogType = new Dictionary<EntityType, DialogType>();

            EntityType type;
            DialogType dialogType;
            foreach (string[] entry in list)
            {
                // Column 0 holds the entity type name and column 1 the dialog type name.
                type = this.EnumParser.GetEnumElementFromName<EntityType>(entry[0]);
                dialogType = this.EnumParser.GetEnumElementFromName<DialogType>(entry[1]);

                EntityTypeToDialogType.Add(type, dialogType);
            }
        }

        public EntityConstructionImmutableModel GetEntityConstructionDescription(EntityType entityType)
        {
            // Returns null, not an exception, for types that have no row.
            return EntityConstructionDescriptions.ContainsKey(entityType) ? EntityConstructionDescriptions[entityType] : null;
        }
    }
}

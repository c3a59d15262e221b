/*
 * Loads two CSV resources into lookup tables: upgrade descriptions keyed by entity type, and the
 * dialog type each entity type's upgrade uses. Initialize must run after injection, because it
 * uses the injected parser and loader. It must also run before GetEntityUpgradeDescription, which
 * reads the dictionary that Initialize creates.
 */
using System.Collections.Generic;
using jalnemex.strategy.services;
using jalnemex.strategy.strings;

namespace jalnemex.strategy.entity.upgrade
{
    public class EntityUpgradeSetModel
    {
        [Inject]
        public CSVFileParserService CSVFileParserService { get; set; }

        [Inject]
        public ResourceLoaderService ResourceLoaderService { get; set; }

        [Inject]
        public EnumParser EnumParser { get; set; }

        public Dictionary<EntityType, EntityUpgradeImmutableModel> EntityUpgradeDescriptions;
        /// <summary>
        /// Filled only by ParseUpgradeDialogs, and null until Initialize runs.
        /// </summary>
        public Dictionary<EntityType, DialogType> EntityTypeToDialogType;

        public void Initialize()
        {
            List<string[]> data = CSVFileParserService.GetRowDataListFromDataString(ResourceLoaderService.LoadFile(ResourceType.EntityUpgradeDescriptions), true);
            ParseEntityUpgradeDescriptions(data);

            data = CSVFileParserService.GetRowDataListFromDataString(ResourceLoaderService.LoadFile(ResourceType.UpgradeDialog), true);
            ParseUpgradeDialogs(data);
        }

        /// <summary>
        /// Each call builds a new dictionary; a repeated entity type in the file makes
        /// Dictionary.Add throw ArgumentException.
        /// </summary>
        private void ParseEntityUpgradeDescriptions(List<string[]> list)
        {
            EntityUpgradeDescriptions = new Dictionary<EntityType, EntityUpgradeImmutableModel>();

            
            foreach (string[] entry in list)
            {
                var immutableModel = new EntityUpgradeImmutableModel(entry, this.EnumParser);
                this.EntityUpgradeDescriptions.Add(immutableModel.EntityType, immutableModel);
            }
        }

        /// <summary>
        /// Column 0 holds the entity type name and column 1 the dialog type name; extra columns are
        /// ignored.
        /// </summary>
        private void ParseUpgradeDialogs(List<string[]> list)
        {
            EntityTypeToDialogType = new Dictionary<EntityType, DialogType>();
            foreach (string[] entry in list)
            {
                var entityType = EnumParser.GetEnumElementFromName<EntityType>(entry[0]);
                var dialogType = EnumParser.GetEnumElementFromName<DialogType>(entry[1]);
                EntityTypeToDialogType.Add(entityType, dialogType);
            }
        }

        public EntityUpgradeImmutableModel GetEntityUpgradeDescription(EntityType entityType)
        {
            // Returns null for types without a description.
            return EntityUpgradeDescriptions.ContainsKey(entityType) ? EntityUpgradeDescriptions[entityType] : null;
        }
	} // class EntityUpgradeSetModel
}

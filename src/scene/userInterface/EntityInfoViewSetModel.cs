/*
 * Loads three CSV resources into lookup tables keyed by EntityType: info descriptions, icon paths
 * and army image descriptions. It also holds a fixed EntityTypes list. Initialize must run before
 * any table is read, because every table is null until then. Each parse step creates a fresh
 * dictionary, so calling Initialize again replaces the earlier tables. Dictionary.Add throws if
 * one file lists the same type twice. GetDescription and GetIconImmutableModel return null for an
 * unknown type instead of throwing.
 */
using jalnemex.core.extensions;
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.laboratory;
using jalnemex.strategy.services;
using jalnemex.strategy.strings;

namespace jalnemex.strategy.scene.userInterface
{
    public class EntityInfoViewSetModel
    {
        [Inject]
        public CSVFileParserService csvFileParserService { get; set; }

        [Inject]
        public ResourceLoaderService ResourceLoaderService { get; set; }
        [Inject]
        public EnumParser EnumParser { get; set; }

        public System.Collections.Generic.Dictionary<EntityType, EntityInfoViewImmutableModel> EntityInfoViewDescriptions;

        public System.Collections.Generic.Dictionary<EntityType, string> ImagePanelDescriptions;
        public System.Collections.Generic.List<EntityType> EntityTypes;
        public System.Collections.Generic.Dictionary<EntityType, EntityIconImmutableModel> EntityIcons;

        public void Initialize()
        {
            // The three resources are loaded and parsed one after another, and the same dataList
            // variable is reused for each.
            var dataList = csvFileParserService.GetRowDataListFromDataString(ResourceLoaderService.LoadFile(ResourceType.EntityInfoDescriptions), true);
            ParseEntityInfoDescriptions(dataList);
            dataList = csvFileParserService.GetRowDataListFromDataString(ResourceLoaderService.LoadFile(ResourceType.EntityIcons), true);
            ParseEntityIcons(dataList);
            dataList = csvFileParserService.GetRowDataListFromDataString(ResourceLoaderService.LoadFile(ResourceType.ArmyImageDescriptions), true);
            ParseArmyImageDescriptions(dataList);
            // This list is hard-coded rather than read from any CSV file.
            EntityTypes = new System.Collections.Generic.List<EntityType>()
            {
                EntityType.BuildersDock,
                EntityType.Airplane,
                EntityType.Car,
                EntityType.Junk,
                EntityType.Log,
                EntityType.Rock1,
                EntityType.Rock2,
                EntityType.Rock3,
                EntityType.Rock4,
                EntityType.Rock5,
                EntityType.Stump1,
                EntityType.Stump2,
                EntityType.Tires,
                EntityType.Tree1,
                EntityType.Tree2,
                EntityType.Altar,
                EntityType.Bomb,
                EntityType.Bones1,
                EntityType.Bones2,
                EntityType.Bones3,
                EntityType.Egg,
                EntityType.Rock6,
            };
        }

        private void ParseEntityInfoDescriptions(System.Collections.Generic.List<string[]> list)
        {
            EntityInfoViewDescriptions = new System.Collections.Generic.Dictionary<EntityType, EntityInfoViewImmutableModel>();
            EntityInfoViewImmutableModel model;

            foreach (var entry in list)
            {
                model = new EntityInfoViewImmutableModel(entry, EnumParser);
                EntityInfoViewDescriptions.Add(model.Type, model);
            }
        }
        
        /// <summary>
        /// Each row holds the type name in column 0, then the normal, grayscale and background icon
        /// paths in columns 1 to 3.
        /// </summary>
        private void ParseEntityIcons(System.Collections.Generic.List<string[]> list)
        {
            EntityIcons = new System.Collections.Generic.Dictionary<EntityType, EntityIconImmutableModel>();

            foreach (var entry in list)
            {
                var entityType = EnumParser.GetEnumElementFromName<EntityType>(entry[0]);

                EntityIcons.Add(entityType, new EntityIconImmutableModel(entityType, entry[1], entry[2], entry[3]));
            }
        }

        /// <summary>
        /// Each row maps the type name in column 0 to the description text in column 1.
        /// </summary>
        private void ParseArmyImageDescriptions(System.Collections.Generic.List<string[]> list)
        {
            ImagePanelDescriptions = new System.Collections.Generic.Dictionary<EntityType, string>();
            
            foreach (var entry in list)
            {
                var entityType = EnumParser.GetEnumElementFromName<EntityType>(entry[0]);
                ImagePanelDescriptions.Add(entityType, entry[1]);
            }
        }

        /// <summary>
        /// Returns null for a missing type, where indexing the dictionary directly would throw.
        /// </summary>
        public EntityInfoViewImmutableModel GetDescription(EntityType type)
        {
            return EntityInfoViewDescriptions.ContainsKey(type) ? EntityInfoViewDescriptions[type] : null;
        }

        public EntityIconImmutableModel GetIconImmutableModel(EntityType type)
        {
            return EntityIcons.ContainsKey(type) ? EntityIcons[type] : null;
        }
    }
}

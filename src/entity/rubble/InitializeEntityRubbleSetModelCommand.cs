using System.Collections.Generic;
using jalnemex.strategy.services;
using jalnemex.strategy.strings;

namespace jalnemex.strategy.entity.rubble
{
    /// <summary>
    /// Initializes the set model for entity rubble. 
    /// </summary>
    public class InitializeEntityRubbleSetModelCommand : strange.extensions.command.impl.Command
    {
        #region Enums
        /// <summary>
        /// Enum with the columns that represent rubble immutable data in the CSV.
        /// </summary>
        private enum RubbleImmutableColumns
        {
            /// <value>The type of the rubble. This type correlates with the associated entity types.</value>
            EntityType,
            /// <value>The level for description.</value>
            LevelCount,
            /// <value>The level specific data start.</value>
            LevelSpecificDataStart
        }
        /// <summary>
        /// Enum with the columns that represent rubble view immutable data in the CSV.
        /// </summary>
        private enum RubbleViewImmutableColumns
        {
            /// <value>The type of the EntityRubbleType.</value>
            EntityRubbleType,
            /// <value>The rubble opaque unity addressable path.</value>
            RubbleOpaqueSpritePath,
            /// <value>The rubble alpha unity addressable path.</value>
            RubbleAlphaSpritePath
        }
        #endregion

        #region Injects

        [Inject] public  ResourceLoaderService ResourceLoaderService { get; set; }
        [Inject] public EnumParser EnumParser { get; set; }
        [Inject] public CSVFileParserService CSVFileParserService { get; set; }
        [Inject] public Dictionary<EntityType, EntityRubbleImmutableModel> EntityRubbleImmutableModels { get; set; }
        [Inject] public Dictionary<EntityRubbleType, EntityRubbleViewImmutableModel> EntityRubbleViewImmutableModels { get; set; }
        #endregion

        #region Public functions
        /// <summary>
        /// Initializes the set model where filenames/filepaths should point to.
        /// </summary>
        public override void Execute()
        {
            Initialize();
        }


        #endregion // Public functions
        #region Private functions

        /// <summary>
        /// Initializes the set model.
        /// </summary>
        public void Initialize()
        {

            // The rubble table is loaded before the view table, though neither pass reads the
            // other's dictionary.
            string dataString = string.Empty;
            // Handle the rubble immutable data
            dataString = ResourceLoaderService.LoadFile(ResourceType.EntityRubbleDescriptions);
            DeserializeRubbleImmutableModelSet(dataString, EntityRubbleImmutableModels, DeserializeRubbleImmutableModel);
            // Handle the rubble view immutable data
            dataString = ResourceLoaderService.LoadFile(ResourceType.EntityRubbleViewDescriptions);
            DeserializeRubbleViewImmutableModelSet(dataString, EntityRubbleViewImmutableModels, DeserializeRubbleViewImmutableModel);
        }

        public void DeserializeRubbleImmutableModelSet(string data, Dictionary<EntityType, EntityRubbleImmutableModel> instance, System.Func<string[], EntityRubbleImmutableModel> deserializeModel)
        {
            List<string[]> rowData = CSVFileParserService.GetRowDataListFromDataString(data, true);
            foreach (string[] row in rowData)
            {
                EntityRubbleImmutableModel model = deserializeModel(row);
                // Dictionary.Add throws on a second row for the same entity type, so each entity
                // type may appear only once.
                instance.Add(model.Type, model);
            }
        }

        public EntityRubbleImmutableModel DeserializeRubbleImmutableModel(string[] data)
        {
            EntityRubbleImmutableModel instance = new EntityRubbleImmutableModel();
            DeserializeRubbleImmutableModel(data, instance);
            return instance;
        }

        /// <summary>
        /// Row layout is type, level count, then one rubble type column per level; the level count
        /// must not exceed the columns present or indexing throws.
        /// </summary>
        public void DeserializeRubbleImmutableModel(string[] data, EntityRubbleImmutableModel instance)
        {
            instance.Type = EnumParser.GetEnumElementFromName<EntityType>(data[(int)RubbleImmutableColumns.EntityType]);
            instance.LevelCount = int.Parse(data[(int)RubbleImmutableColumns.LevelCount]);
            int columnNumberForFirstLevel = (int)RubbleImmutableColumns.LevelSpecificDataStart;
            instance.EntityRubbleTypes = new List<EntityRubbleType>();
            for (int i = 0; i < instance.LevelCount; ++i)
            {
                // With LevelCount 3, rubble types are read from columns 2, 3 and 4, indexed by
                // level 0 to 2.
                instance.EntityRubbleTypes.Add(EnumParser.GetEnumElementFromName<EntityRubbleType>(data[columnNumberForFirstLevel + i]));
            }
        }

        /// <summary>
        /// Several rows may share a rubble type; each one appends another opaque and alpha path
        /// pair to the same model, giving the random pick more choices.
        /// </summary>
        public void DeserializeRubbleViewImmutableModelSet(string data, Dictionary<EntityRubbleType, EntityRubbleViewImmutableModel> instance, System.Func<string[], EntityRubbleViewImmutableModel> deserializeModel)
        {
            List<string[]> rowData = CSVFileParserService.GetRowDataListFromDataString(data, true);
            foreach (string[] row in rowData)
            {
                EntityRubbleType rubbleType = EnumParser.GetEnumElementFromName<EntityRubbleType>(row[(int)RubbleViewImmutableColumns.EntityRubbleType]);
                // If immutable data doesn't exist, create it. 
                if (!instance.ContainsKey(rubbleType))
                {
                    EntityRubbleViewImmutableModel model = deserializeModel(row);
                    // Type is set from the parsed row because the row deserializer only fills the
                    // path lists.
                    model.Type = rubbleType;
                    instance.Add(model.Type, model);
                }
                else  // If instance exists, grab it and populate it.
                {
                    EntityRubbleViewImmutableModel model = instance[rubbleType];
                    DeserializeRubbleViewImmutableModel(row, model);
                }
            }
        }

        public EntityRubbleViewImmutableModel DeserializeRubbleViewImmutableModel(string[] data)
        {
            EntityRubbleViewImmutableModel instance = new EntityRubbleViewImmutableModel();
            DeserializeRubbleViewImmutableModel(data, instance);
            return instance;
        }

        /// <summary>
        /// Lists are created lazily so the same method can append to a model built by an earlier
        /// row.
        /// </summary>
        public void DeserializeRubbleViewImmutableModel(string[] data, EntityRubbleViewImmutableModel instance)
        {
            if(instance.RubbleOpaqueSpritePaths == null) { instance.RubbleOpaqueSpritePaths = new List<string>(); }
            if (instance.RubbleAlphaSpritePaths == null) { instance.RubbleAlphaSpritePaths = new List<string>(); }
            instance.RubbleOpaqueSpritePaths.Add(data[(int)RubbleViewImmutableColumns.RubbleOpaqueSpritePath]);
            instance.RubbleAlphaSpritePaths.Add(data[(int)RubbleViewImmutableColumns.RubbleAlphaSpritePath]);

        }

        #endregion
    }
}

/*
 * Loads the stealth descriptions resource as CSV and rebuilds EntityStealthSetModel.Descriptions
 * from it, with one immutable model per row keyed by entity type. Execute calls Initialize, which
 * loads the text and hands it, together with the row deserializer, to
 * DeserializeImmutableModelSet. Each row first yields its entity type for the model constructor,
 * then its revealable flag.
 */
using System.Collections.Generic;
using jalnemex.strategy.services;
using jalnemex.strategy.strings;

namespace jalnemex.strategy.entity.stealth
{
    /// <summary>
    /// Initializes the entity stealth set model used for revealable entities(spies etc).
    /// </summary>
    public class InitializeEntityStealthSetModelCommand : strange.extensions.command.impl.Command
    {
        #region Enums

        /// <summary>
        /// Enum with the columns that represent immutable data in the CSV.
        /// </summary>
        private enum ImmutableColumns
        {
            /// <value>The type of the entity.</value>
            EntityType,
            /// <summary>
            /// Read as an integer: 0 means not revealable, and any other number means revealable.
            /// </summary>
            Revealable,
        }


        #endregion // Enums

        #region Injects

        [Inject] public  ResourceLoaderService ResourceLoaderService { get; set; }
        [Inject] public  EnumParser EnumParser { get; set; }
        [Inject] public  CSVFileParserService CSVFileParserService { get; set; }
        /// <summary>
        /// Its Descriptions dictionary is filled in place rather than replaced.
        /// </summary>
        [Inject] public EntityStealthSetModel EntityStealthSetModel { get; set; }

        #endregion

        #region Public functions
        /// <summary>
        /// Initializes the set model where filenames/filepaths should point to.
        /// </summary>
        public override void Execute()
        {
            Initialize();
        }
        #endregion

        #region Private functions

        /// <summary>
        /// Initializes the set model.
        /// </summary>
        private void Initialize()
        {
            // Handle the immutable data
            string dataString = string.Empty;
            dataString = ResourceLoaderService.LoadFile(ResourceType.EntityStealthDescriptions);
            // Passes the method group DeserializeImmutableModel, so the string[] overload that
            // creates a model is the one used.
            DeserializeImmutableModelSet(dataString, EntityStealthSetModel.Descriptions, DeserializeImmutableModel);
        }

        public void DeserializeImmutableModelSet(string data, Dictionary<EntityType, EntityStealthImmutableModel> models, System.Func<string[], EntityStealthImmutableModel> deserializeModel)
        {
            // Clearing first lets the command run again without duplicate-key failures from
            // earlier loads; a type repeated within one file still makes Dictionary.Add throw.
            models.Clear();
            List<string[]> rowData = CSVFileParserService.GetRowDataListFromDataString(data, true);
            foreach (string[] row in rowData)
            {
                EntityStealthImmutableModel model = deserializeModel(row);
                models.Add(model.Type, model);
            }
        }


        public EntityStealthImmutableModel DeserializeImmutableModel(string[] data)
        {
            // The type is parsed before construction because the model's constructor takes it.
            EntityType type = EnumParser.GetEnumElementFromName<EntityType>(data[(int)ImmutableColumns.EntityType]);
            EntityStealthImmutableModel instance = new EntityStealthImmutableModel(type);
            DeserializeImmutableModel(data, instance);
            return instance;
        }

        public void DeserializeImmutableModel(string[] data, EntityStealthImmutableModel instance)
        {
            // "1" or "2" gives true and "0" gives false; text that is not an integer makes
            // int.Parse throw FormatException.
            instance.Revealable = int.Parse(data[(int)ImmutableColumns.Revealable]) == 0 ? false : true;
        }



        #endregion // Private functions
    } // class InitializeEntitystealthSetModelCommand
}

/*
 * Writes the new-entity model back to its resource file as CSV, with one row per entry in the same
 * Type, Count, IsNew column order that NewEntityModelDeserializer reads.
 */
using System.Collections.Generic;
using jalnemex.strategy.services;
using jalnemex.strategy.strings;
using strange.extensions.command.impl;
using UnityEngine;

namespace jalnemex.strategy.entity.newEntity
{
    public class SaveNewEntityModelCommand : Command
    {
        #region Injected

        [Inject]
        public ResourceSaverService ResourceSaverService { get; set; }

        [Inject]
        public CSVFileParserService CSVFileParserService { get; set; }

        [Inject]
        public NewEntityModel NewEntityModel { get; set; }

        #endregion

        public override void Execute()
        {
            Save();
        }

        public void Save()
        {
            string dataString;
            
            List<string[]> rowData = new List<string[]>();
            
            foreach (var entry in NewEntityModel.NewEntities)
            {
                var entity = entry.Value;
                // bool.ToString gives True or False, which bool.Parse in the deserializer accepts
                // back.
                rowData.Add(new string[]
                {
                    entity.EntityType.ToString(), 
                    entity.Count.ToString(), 
                    entity.IsNew.ToString()
                });
            }  
            
            dataString = CSVFileParserService.GetDataStringFromRowDataList(rowData);
            // The whole file is rewritten from the current contents; an empty model yields an
            // empty row list.
            ResourceSaverService.SaverFileString(ResourceType.NewEntities, dataString);
        }
    }
}

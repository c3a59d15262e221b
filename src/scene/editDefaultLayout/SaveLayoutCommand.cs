/*
 * Saves the edited entity layout as the default. It sends an update_default_layout request, then
 * rewrites the EntityModelsDefault resource with the serialized entity instances, keeping the
 * existing file's first CSV row in front of them.
 */
using System.Collections.Generic;
using jalnemex.strategy.entity;
using jalnemex.strategy.http;
using jalnemex.strategy.scene.userInterface;
using jalnemex.strategy.services;
using jalnemex.strategy.strings;
using strange.extensions.command.impl;

namespace jalnemex.strategy.scene.editDefaultLayout {
    public class SaveLayoutCommand : Command {
        [Inject]
        public EntityMutableSetModelSerializer EntityMutableSetModelSerializer { get; set; }

        [Inject]
        public ResourceSaverService ResourceSaverService { get; set; }

        [Inject]
        public EntitySetModel EntitySetModel { get; set; }
			
		[Inject]
		public CSVFileParserService CSVFileParserService { get; set; }
			
		[Inject]
		public ResourceLoaderService ResourceLoaderService { get; set; }

		[Inject]
		public HttpService HttpService { get; set; }
			
		public override void Execute() {
			// The request is made before the file is written, and its result is not checked here.
			HttpService.Request ("update_default_layout");
			string file = ResourceLoaderService.LoadFile(ResourceType.EntityModelsDefault);
			List<string[]> rows = CSVFileParserService.GetRowDataListFromDataString(file, false);
			string output = EntityMutableSetModelSerializer.Serialize (EntitySetModel.EntityInstances);
			// An empty file or empty first row leaves only the serialized entities. Otherwise the
			// first row is prepended directly, with no separator added here.
			if(rows.Count>0)
			{
				string data = CSVFileParserService.GetDataStringFromRowDataList(rows[0]);
				if(data.Length>0)
				{
					output = string.Format("{0}{1}"
						, data
						, output);
				}
			}
			ResourceSaverService.SaverFileString (ResourceType.EntityModelsDefault, output);
		}
    }
}

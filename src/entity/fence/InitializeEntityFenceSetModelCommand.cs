/*
 * Loads the fence description resource, splits it into CSV rows and fills EntityFenceSetModel with
 * a size-to-asset map, each row giving an integer size and then an asset string.
 */
using System.Collections.Generic;
using jalnemex.strategy.services;
using jalnemex.strategy.strings;
using strange.extensions.command.impl;
using UnityEngine;

namespace jalnemex.strategy.entity.fence {
	public class InitializeEntityFenceSetModelCommand : Command {
		[Inject]
		public CSVFileParserService     CSVFileParserService    { get; set; }
		[Inject]
		public ResourceLoaderService ResourceLoaderService    { get; set; }

		[Inject]
		public EntityFenceSetModel EntityFenceSetModel      { get; set; }

		public override void Execute() {
			List<string[]> dataList = CSVFileParserService.GetRowDataListFromDataString(ResourceLoaderService.LoadFile(ResourceType.EntityFenceDescriptions));
			ParseEntityFenceDescriptions(dataList);
		}

		void ParseEntityFenceDescriptions(List<string[]> list) {
			// Any earlier map is replaced, so rerunning the command rebuilds it from scratch.
			EntityFenceSetModel.FenceDescriptions = new Dictionary<int, string>();

			foreach (string[] entry in list) {
				int size = int.Parse(entry[0]);
				string asset = entry[1];

				// The first row for each size wins; later rows with that size are silently
				// skipped.
				if (EntityFenceSetModel.FenceDescriptions.ContainsKey(size) == false) {
					EntityFenceSetModel.FenceDescriptions.Add(size, asset);
				}
			}
		}
	}
}

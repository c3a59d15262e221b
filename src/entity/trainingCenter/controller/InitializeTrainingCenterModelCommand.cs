/*
 * Fills the shared TrainingCenterModel with its fixed entity type and train dialog map, then
 * overrides the default housing space multiplier with the value from the description file.
 */
using strange.extensions.command.impl;
using jalnemex.strategy.services;
using UnityEngine;
using jalnemex.strategy.strings;
using System.Collections.Generic;
using System.Globalization;

namespace jalnemex.strategy.entity.trainingCenter.controller
{
	public class InitializeTrainingCenterModelCommand : Command
	{
		[Inject]
		public CSVFileParserService CSVFileParserService { get; set; }

		[Inject]
		public ResourceLoaderService ResourceLoaderService { get; set; }

		[Inject]
		public TrainingCenterModel TrainingCenterModel { get; set; }

		public InitializeTrainingCenterModelCommand()
		{
		}

		public override void Execute()
		{
			// This default stays when the file yields no rows.
			TrainingCenterModel.HousingSpaceMultiplier = 2f;
			TrainingCenterModel.EntityTypes = new List<EntityType>()
			{
				EntityType.TrainingCenter
			};

			TrainingCenterModel.EntityTypeToTrainDialogType = new Dictionary<EntityType, DialogType>
			{
				{ EntityType.TrainingCenter, DialogType.TrainingCenterTrain },
			};


			var list = CSVFileParserService.GetRowDataListFromDataString(ResourceLoaderService.LoadFile(ResourceType.TrainingCenterDescription), true);
			LoadTrainingCenterData(list);
		}
		/// <summary>
		/// Only the first row's first cell is read. It is parsed with invariant culture, so a value
		/// like "1.5" reads the same under any locale. Later rows are ignored.
		/// </summary>
		private void LoadTrainingCenterData(List<string[]> list)
		{
			foreach (string[] entry in list)
			{
				TrainingCenterModel.HousingSpaceMultiplier = float.Parse(entry[0], CultureInfo.InvariantCulture);
				break;
			}
		}
	}
}

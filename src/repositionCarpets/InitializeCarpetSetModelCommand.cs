/*
 * Fills CarpetSetModel from the CarpetDescriptions CSV resource. Execute loads the text and has
 * the parser split it into rows. ParseCarpetDescriptions then builds a fresh size-to-description
 * dictionary that replaces any previous one.
 */
using jalnemex.strategy.services;
using jalnemex.strategy.strings;
using System.Collections.Generic;
using strange.extensions.command.impl;

namespace jalnemex.strategy.repositionCarpets
{
	public class InitializeCarpetSetModelCommand : Command
	{
		[Inject]
		public CSVFileParserService CSVFileParserService { get; set; }

		[Inject]
		public ResourceLoaderService ResourceLoaderService { get; set; }

		[Inject]
		public CarpetSetModel CarpetSetModel { get; set; }

		public override void Execute()
		{
			var carpetDescriptionString = ResourceLoaderService.LoadFile(ResourceType.CarpetDescriptions);
			var carpetDescriptionsList = CSVFileParserService.GetRowDataListFromDataString(carpetDescriptionString, true);
			ParseCarpetDescriptions(carpetDescriptionsList);
		}


		private void ParseCarpetDescriptions(List<string[]> list)
		{
			CarpetSetModel.CarpetDescriptions = new Dictionary<int, string>();

			foreach (var entity in list)
			{
				// Column 0 must be an integer size, or int.Parse throws, and column 1 is stored as
				// read. For duplicate sizes the first row wins, so rows "2,a" then "2,b" leave
				// size 2 mapped to "a".
				int size = int.Parse(entity[0]);
				string sprite = entity[1];

				if (!CarpetSetModel.CarpetDescriptions.ContainsKey(size))
				{
					CarpetSetModel.CarpetDescriptions.Add(size, sprite);
				}
			}
		}
	}
}

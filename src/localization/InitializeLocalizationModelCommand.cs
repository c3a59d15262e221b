using jalnemex.strategy.services;
using jalnemex.strategy.strings;
using strange.extensions.command.impl;

namespace jalnemex.strategy.localization
{
	/// <summary>
	/// Reads the default language's terms, a row of term key and text each, into LocalizationModel.
	/// </summary>
	public class InitializeLocalizationModelCommand : Command
	{
		[Inject]
		public CSVFileParserService CSVFileParserService { get; set; }

		[Inject]
		public ResourceLoaderService ResourceLoaderService { get; set; }

		[Inject]
		public LocalizationModel LocalizationModel { get; set; }

		public override void Execute()
		{
			foreach (var row in CSVFileParserService.GetRowDataListFromDataString(ResourceLoaderService.LoadFile(ResourceType.DefaultLanguagePath), true))
			{
				LocalizationModel.Terms[row[0]] = row[1];
			}
		}
	}
}

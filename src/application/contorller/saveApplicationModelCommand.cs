/*
 * Serializes six model fields into one CSV row, in the column order
 * InitializeApplicationModelCommand reads, and saves it as the application model data resource.
 */
using jalnemex.strategy.entity;
using jalnemex.core.repositories;
using strange.extensions.command.impl;

namespace jalnemex.strategy.application.contorller
{
    public class SaveApplicationModelCommand : Command
    {
		[Inject]
		public services.ResourceSaverService ResourceSaverService{ get; set; }

		[Inject]
		public ApplicationModel ApplicationModel{ get; set; }

		[Inject]
		public CSVFileParserService CSVFileParserService{ get; set; }

        public override void Execute()
        {
			Save ();    
        }
			
		private void Save()
		{
			// Index 0 is LoadedForFirstTime through index 5 GameplayTimeInSeconds; CreatedTime is
			// stored as ticks so the loader can rebuild it with new DateTime(long), and FocusLost
			// and LoginTime are left out.
			string[] parts = new string[]
			{
				this.ApplicationModel.LoadedForFirstTime.ToString(),
				this.ApplicationModel.CreatedTime.Ticks.ToString(),
				this.ApplicationModel.Sessions.ToString(),
				this.ApplicationModel.PrivacyAccepted.ToString(),
				this.ApplicationModel.ForceAccountCreateShown.ToString(),
				this.ApplicationModel.GameplayTimeInSeconds.ToString()
			};

			string result = this.CSVFileParserService.GetDataStringFromRowDataList (parts);
			this.ResourceSaverService.SaverFileString (strings.ResourceType.ApplicationModelData, result);
		}
    }
}

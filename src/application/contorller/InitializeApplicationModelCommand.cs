/*
 * Puts the model into first-launch defaults, then loads the saved application data resource,
 * parses it as CSV rows and lets a single saved row overwrite those defaults. Columns past the
 * third are read only when the row is long enough, so a shorter older row keeps the defaults for
 * the missing fields. Any other row count leaves the defaults as set.
 */
using System;
using jalnemex.strategy.settings;
using strange.extensions.command.impl;
using UnityEngine;

namespace jalnemex.strategy.application.contorller
{
    public class InitializeApplicationModelCommand : Command
    {
        [Inject]
        public ApplicationModel ApplicationModel { get; set; }

		[Inject]
		public services.ResourceLoaderService ResourceLoaderService{ get; set; }

		[Inject]
		public CSVFileParserService CSVFileParserService{ get; set; }

		public override void Execute()
		{
			this.ApplicationModel.LoadedForFirstTime = true;
			this.ApplicationModel.PrivacyAccepted = false;
			this.ApplicationModel.ForceAccountCreateShown = false;
			// CreatedTime and Sessions are not reset here, so without a saved row they keep
			// whatever values the model already holds.
			this.ApplicationModel.GameplayTimeInSeconds = 0;

			string dataFileAsString = ResourceLoaderService.LoadFile (strings.ResourceType.ApplicationModelData);
			var list = CSVFileParserService.GetRowDataListFromDataString (dataFileAsString, false);

			ParseData (list);
		}

		/// <summary>
		/// Reads columns in the order SaveApplicationModelCommand writes them; a three-field row
		/// such as True,ticks,1 sets only the first three fields, and a malformed value makes Parse
		/// throw before later fields are set.
		/// </summary>
		private void ParseData(System.Collections.Generic.List<string[]> list)
		{
			if (list.Count == 1) {
				var data = list [0];
				this.ApplicationModel.LoadedForFirstTime = Boolean.Parse (data [(int)EntryColumns.LoadedForFirstTime]);
				// The stored value is a tick count, rebuilt here into a DateTime.
				this.ApplicationModel.CreatedTime = new System.DateTime(long.Parse(data [(int)EntryColumns.CreatedTime]));
				this.ApplicationModel.Sessions = int.Parse (data [(int)EntryColumns.Sessions]);
				if (data.Length > (int)EntryColumns.PrivacyAccepted) {
					this.ApplicationModel.PrivacyAccepted = Boolean.Parse (data [(int)EntryColumns.PrivacyAccepted]);
				}
				if (data.Length > (int)EntryColumns.ForceAccountShown) {
					this.ApplicationModel.ForceAccountCreateShown = Boolean.Parse (data [(int)EntryColumns.ForceAccountShown]);
				}
				if (data.Length > (int)EntryColumns.GameplayTime) {
					this.ApplicationModel.GameplayTimeInSeconds = int.Parse (data [(int)EntryColumns.GameplayTime]);
				}
			}
		}

        /// <summary>
        /// Column indices within the saved row; they must stay in step with the write order in
        /// SaveApplicationModelCommand.
        /// </summary>
        enum EntryColumns
        {
            LoadedForFirstTime = 0,
            CreatedTime = 1,
            Sessions = 2,
            PrivacyAccepted = 3,
			ForceAccountShown = 4,
			GameplayTime = 5
        }
    }
}

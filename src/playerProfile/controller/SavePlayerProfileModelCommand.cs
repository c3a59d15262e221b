/*
 * Writes the player profile to local storage. Execute packs the persistent profile fields into one
 * CSV row through the parser service, then hands that string to the saver service under the
 * profile resource type.
 */
using jalnemex.strategy.services;
using jalnemex.strategy.strings;
using strange.extensions.command.impl;


namespace jalnemex.strategy.playerProfile.controller
{
    public class SavePlayerProfileModelCommand : Command
    {
        [Inject]
        public ResourceSaverService ResourceSaverService { get; set; }
        
        [Inject]
        public PlayerProfileModel PlayerProfileModel { get; set; }

        [Inject]
        public CSVFileParserService CSVFileParserService { get; set; }

        public override void Execute()
        {
            Save();
        }

        private void Save()
        {
            // Column order is the file format: ID, FacebookID, Name, NameSetCount, Email,
            // Password, and whatever reads the row must use the same order. Runtime fields such as
            // TempEmail are not saved.
            string[] data = new string[] {
                PlayerProfileModel.ID,
                PlayerProfileModel.FacebookID,
                PlayerProfileModel.Name,
                PlayerProfileModel.NameSetCount.ToString(),
                PlayerProfileModel.Email,
                PlayerProfileModel.Password
            };

            string dataString = CSVFileParserService.GetDataStringFromRowDataList(data);
            ResourceSaverService.SaverFileString(ResourceType.PlayerProfileModelData, dataString);

        }

    }
}

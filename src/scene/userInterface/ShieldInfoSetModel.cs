/*
 * Loads the shield description table through Initialize and serves its rows by shield type. The
 * file is parsed into rows, each row becomes a ShieldInfoImmutableModel, and the models are keyed
 * by their type. A lookup for a type with no row returns null.
 */
using jalnemex.strategy.entity;
using jalnemex.strategy.strings;
using System.Collections.Generic;
using jalnemex.strategy.shield;
using jalnemex.strategy.services;

namespace jalnemex.strategy.scene.userInterface
{
    public class ShieldInfoSetModel
    {
        public Dictionary<ShieldStateType, ShieldInfoImmutableModel> ShieldInfoDescriptions;

        [Inject]
        public CSVFileParserService CSVFileParserService { get; set; }

        [Inject]
        public ResourceLoaderService ResourceLoaderService { get; set; }

        [Inject]
        public EnumParser EnumParser { get; set;}



        public void Initialize()
		{
            // Initialize must run before ShieldInfoDescriptions or GetShieldInfoDescription is
            // used, because the dictionary is created only here.
            var data = CSVFileParserService.GetRowDataListFromDataString(ResourceLoaderService.LoadFile(ResourceType.ShieldInfoDescriptions), true);
            ParseShieldInfoDescriptions(data);   
		}

        private void ParseShieldInfoDescriptions(List<string[]> list)
		{
			ShieldInfoDescriptions = new Dictionary<ShieldStateType, ShieldInfoImmutableModel>();
			foreach(var entry in list)
			{
				var description = new ShieldInfoImmutableModel(entry,EnumParser);
				// Two rows with the same shield type make Add throw.
				ShieldInfoDescriptions.Add(description.ShieldStateType,description);
			}
		}

        public ShieldInfoImmutableModel GetShieldInfoDescription(ShieldStateType shieldSubType)
		{
			if(ShieldInfoDescriptions.ContainsKey(shieldSubType))
				return ShieldInfoDescriptions[shieldSubType];
			return null;
		}
    }
}

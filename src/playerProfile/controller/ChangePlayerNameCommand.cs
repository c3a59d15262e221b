/*
 * Applies a new player name when it is not the empty string and the profile allows a name change.
 * It then increments the count of name changes, dispatches the new name, asks for the profile to
 * be saved, and saves the player data at once. The new name arrives as the injected PlayerName
 * string.
 */
using System;
using jalnemex.strategy.player;
using jalnemex.strategy.playerProfile;
using strange.extensions.command.impl;

namespace jalnemex.strategy.playerProfile.controller
{
	public class ChangePlayerNameCommand : Command
	{
        [Inject]
        public PlayerProfileModel PlayerProfileModel { get; set; }

        [Inject]
        public SavePlayerProfileModelSignal SavePlayerProfileModelSignal { get; set; }

		[Inject]
        public PlayerNameChangedSignal PlayerNameChangedSignal { get; set; }
        
        [Inject]
        public PlayerService PlayerService { get; set; }
        
		[Inject]
		public String PlayerName { get; set; }

		public override void Execute()
		{
			if (PlayerName != string.Empty && PlayerProfileModel.IsNameChangeable)
			{
                PlayerProfileModel.Name = PlayerName;
                // The counter is kept with the profile data, so each accepted change is remembered
                // across sessions once the profile save runs.
                PlayerProfileModel.NameSetCount++;

                PlayerNameChangedSignal.Dispatch(PlayerProfileModel.Name);
                SavePlayerProfileModelSignal.Dispatch();
                // force is true, so the player data is written and the update request is sent even
                // when the dirty flag is clear.
                PlayerService.Save(true);
            }
		}
	}
}

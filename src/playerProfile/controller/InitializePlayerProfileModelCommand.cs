/*
 * Resets the player profile to defaults and then overwrites it from a stored CSV resource. Execute
 * sets empty ids, the name Player, a change count of 0 with a limit of 3, and null email and
 * password. It then loads the profile data file, splits it into rows and passes them to ParseData.
 * ParseData applies the data only when there is exactly one row; otherwise the defaults stay.
 */
using UnityEngine;
using strange.extensions.command.impl;
using jalnemex.strategy.services;
using System.Collections.Generic;
using jalnemex.strategy.strings;

namespace jalnemex.strategy.playerProfile.controller
{
	public class InitializePlayerProfileModelCommand : Command
	{
		const string DEFAULT_PLAYER_NAME = "Player";

		[Inject]
		public PlayerProfileModel PlayerProfileModel { get; set; }

		[Inject]
		public ResourceLoaderService ResourceLoaderService { get; set; }

		[Inject]
		public CSVFileParserService CSVFileParserService { get; set; }

		public override void Execute()
		{
			PlayerProfileModel.ID = string.Empty;
            PlayerProfileModel.FacebookID = string.Empty;
			PlayerProfileModel.Name = DEFAULT_PLAYER_NAME;
			PlayerProfileModel.NameSetCount = 0;
			PlayerProfileModel.MaxNameChangeCount = 3;
			PlayerProfileModel.Email = null;
			PlayerProfileModel.Password = null;

			string dataString = ResourceLoaderService.LoadFile(ResourceType.PlayerProfileModelData);
			List<string[]> rowDataList = CSVFileParserService.GetRowDataListFromDataString(dataString, false);
			ParseData(rowDataList);
		}

		private void ParseData(List<string[]> list)
		{
			// With zero rows or with more than one row, nothing is read and the defaults set in
			// Execute remain.
			if (list.Count == 1)
			{
				string[] rowData = list[0];

				PlayerProfileModel.ID = rowData[(int)EntryColumns.ID];
                PlayerProfileModel.FacebookID = rowData[(int)EntryColumns.FacebookID];
				PlayerProfileModel.Name = rowData[(int)EntryColumns.Name];
				// A row without the NameSetCount column holds the later columns one place earlier.
				int shift = rowData.Length > (int)EntryColumns.Password ? 0 : 1;
				// For a 6-column row, Password index 5 is in range, so shift is 0 and Email is
				// read from index 4. For a 5-column row, shift is 1, so Email comes from index 3,
				// Password from index 4, and NameSetCount keeps its default of 0.
				PlayerProfileModel.Email = rowData[(int)EntryColumns.Email - shift];
				PlayerProfileModel.Password = rowData[(int)EntryColumns.Password - shift];
	            Debug.Log( PlayerProfileModel.ID) ;
				int index = (int)EntryColumns.NameSetCount;
				if (shift == 0)
				{
					// int.Parse throws if this column is not an integer, which leaves the fields
					// already assigned above in place.
					PlayerProfileModel.NameSetCount = int.Parse(rowData[index]);
				}
			}
		}

		/// <summary>
		/// The member order is the CSV column order, and the values serve as array indices, so
		/// reordering members changes which column feeds each field.
		/// </summary>
		private enum EntryColumns
		{
			ID,
			FacebookID,
			Name,
			NameSetCount,
			Email,
			Password
		}
	}
}

/*
 * Resets the player's profile on the server and wipes local state. Execute sends reset_profile and
 * dispatches RestoreSaveStartLoader at once, without waiting for the reply. On success the
 * profile's ID, email and password become empty and the name-change count returns to zero. Every
 * file directly in Application.persistentDataPath is deleted, the game reload is dispatched and
 * the unit models are cleared. On failure only the reload is dispatched.
 */
using jalnemex.strategy.army;
using jalnemex.strategy.http;
using jalnemex.strategy.player;
using jalnemex.strategy.playerProfile.controller;
using jalnemex.strategy.services;
using jalnemex.strategy.strings;
using LitJson;
using strange.extensions.command.impl;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;
using jalnemex.strategy.scene.loading;
using jalnemex.strategy.scene.userInterface;

namespace jalnemex.strategy.http
{
	/// <summary> Resets player profile </summary>
	public class HttpResetProfileCommand : HttpBaseRequestCommand
	{
		[Inject] public ReloadGameSignal ReloadGameSignal { get; set; }
		[Inject] public SavePlayerProfileModelSignal SavePlayerProfileModelSignal { get; set; }
		[Inject] public RestoreSaveStartLoader RestoreSaveStartLoader { get; set; }
		[Inject] public UnitService UnitService { get; set; }
		[Inject] public LoadingModel LoadingModel { get; set; }

		public override void Execute()
		{
			method = "reset_profile";

			MakeRequest();

			RestoreSaveStartLoader.Dispatch();
		}

		public override void Failure(UnityWebRequest www)
		{
			Debug.LogWarning("HttpFailure: HttpResetProfileCommand: " + www.error);
			ReloadGameSignal.Dispatch();
		}

		public override void Success(UnityWebRequest www)
		{
			Debug.LogWarning("HttpSuccess: HttpResetProfileCommand: " + www.downloadHandler.text);

			PlayerProfileModel.ID =			string.Empty;
			PlayerProfileModel.Email =		string.Empty;
			PlayerProfileModel.Password =	string.Empty;
			PlayerProfileModel.NameSetCount = 0;

			DeletePersistentData();
			ReloadGameSignal.Dispatch();

			UnitService.UnitMutableModels.Clear();
		}

		private void DeletePersistentData()
		{
			// Directory.GetFiles with no search option lists only top-level files, so subfolders
			// and their contents are left in place.
			var allfiles = Directory.GetFiles(Application.persistentDataPath);
			foreach (string file in allfiles)
				File.Delete(file);
		}
	}
}

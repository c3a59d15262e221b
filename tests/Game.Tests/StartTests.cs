/*
 * Runs the game headlessly through GamePlayer and checks its startup: the loading scene starts
 * MainContext and then HomeSiteContext, a second run keeps the same player profile ID, and music
 * switched on in settings is still playing after a restart. Each test points GAME_PERSISTENT_PATH
 * at a new temp folder, so no saved state carries over from other tests, while the two runs inside
 * one test share that folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using jalnemex.strategy.config;
using jalnemex.strategy.scene.main;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	public class StartTests
	{
		[Fact]
		public void TheLoadingSceneStartsTheMainContextWhichLoadsTheHomeSite()
		{
			Environment.SetEnvironmentVariable("GAME_PERSISTENT_PATH", Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N")));
			var printed = new List<string>();

			var player = new GamePlayer(printed.Add);
			player.Run(300);

			// Every line the game prints goes into printed, and a line starting with "script
			// failed" marks a script error.
			Assert.DoesNotContain(printed, line => line.StartsWith("script failed"));
			Assert.Equal(new[] { "MainContext", "HomeSiteContext" }, player.StartedContexts);
			Assert.Contains("scene loaded: HomeSite", printed);
			var mainContext = (MainContext)player.LoadingRoot.GetComponent<MainContextView>().context;
			// Reads the Config bound in the main context's injection binder, which shows the
			// config was loaded during startup.
			Assert.Equal(180, mainContext.injectionBinder.GetInstance<Config>().General.MaxBattleTime);
		}

		[Fact]
		public void ASecondRunOnTheSameDeviceStartsAsTheSamePlayer()
		{
			Environment.SetEnvironmentVariable("GAME_PERSISTENT_PATH", Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N")));
			var first = new GamePlayer(line => { });
			first.Run(300);
			string id = ProfileOf(first).ID;
			// The first player's server is stopped before the second player starts on the same
			// persistent path.
			first.Server.Stop();

			var second = new GamePlayer(line => { });
			second.Run(300);

			Assert.Equal(new[] { "MainContext", "HomeSiteContext" }, second.StartedContexts);
			// The same ID can only come from the profile the first run saved into the shared
			// folder.
			Assert.Equal(id, ProfileOf(second).ID);
		}

		[Fact]
		public void MusicThatTheSettingsKeepOnPlaysTheHomeAmbienceAfterARestart()
		{
			Environment.SetEnvironmentVariable("GAME_PERSISTENT_PATH", Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N")));
			var first = new GamePlayer(line => { });
			first.Run(300);
			var home = ((GameObject)((strange.extensions.context.impl.MVCSContext)first.ContextOf("HomeSite")).contextView).transform;
			home.Find("UI/SafeArea/Home/SettingsButton").GetComponent<Button>().onClick.Invoke();
			// The two frames give the settings popup time to open before its toggle is clicked.
			first.Frames(2);
			// The settings popup's music switch turned on.
			home.Find("UI/SafeArea/Settings/MusicToggle/ToggleOff").GetComponent<Toggle>().OnPointerClick(null);
			first.Server.Stop();

			var second = new GamePlayer(line => { });
			second.Run(300);

			// Passes if any AudioSource under the loading root is playing a clip named "Home".
			Assert.Contains(second.LoadingRoot.GetComponentsInChildren<AudioSource>(), source => source.isPlaying && source.clip.name == "Home");
		}

		/// <summary>
		/// Gets the PlayerProfileModel bound in the main context's injection binder.
		/// </summary>
		private static PlayerProfileModel ProfileOf(GamePlayer player)
		{
			return ((MainContext)player.LoadingRoot.GetComponent<MainContextView>().context).injectionBinder.GetInstance<PlayerProfileModel>();
		}
	}
}

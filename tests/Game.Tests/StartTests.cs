using System;
using System.Collections.Generic;
using System.IO;
using jalnemex.strategy.config;
using jalnemex.strategy.scene.main;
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

			Assert.DoesNotContain(printed, line => line.StartsWith("script failed"));
			Assert.Equal(new[] { "MainContext", "HomeSiteContext" }, player.StartedContexts);
			Assert.Contains("scene loaded: HomeSite", printed);
			var mainContext = (MainContext)player.LoadingRoot.GetComponent<MainContextView>().context;
			Assert.Equal(180, mainContext.injectionBinder.GetInstance<Config>().General.MaxBattleTime);
		}
	}
}

// Stand-in for Unity's player: the command that starts the game and runs its frames.
using System;

public static class Program
{
	public static int Main(string[] args)
	{
		// Arguments: a frame limit, and a scene's name to load on top of the game (such as Test), in either order.
		int frameLimit = 900;
		string scene = null;
		foreach (string arg in args)
		{
			int number;
			if (int.TryParse(arg, out number))
			{
				frameLimit = number;
			}
			else
			{
				scene = arg;
			}
		}
		var player = new GamePlayer(Console.WriteLine);
		player.Run(frameLimit, scene: scene);
		player.Server.Stop();
		return player.StartedContexts.Contains("HomeSiteContext") ? 0 : 1;
	}
}

// Stand-in for Unity's player: the command that starts the game and runs its frames.
using System;

public static class Program
{
	public static int Main(string[] args)
	{
		int frameLimit = args.Length > 0 ? int.Parse(args[0]) : 900;
		var player = new GamePlayer(Console.WriteLine);
		player.Run(frameLimit);
		player.Server.Stop();
		return player.StartedContexts.Contains("HomeSiteContext") ? 0 : 1;
	}
}

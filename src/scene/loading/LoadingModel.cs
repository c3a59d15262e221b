namespace jalnemex.strategy.scene.loading
{
	/// <summary>
	/// The loading flow's state: whether the game is unloaded or resetting, and the seconds
	/// counted towards the idle, create-account and player-name prompts.
	/// </summary>
	public class LoadingModel
	{
		public bool Unloaded { get; set; }
		public bool Reseting { get; set; }
		public int TimeIdle { get; set; }
		public int ForceCreateTime { get; set; }
		public int PlayerNameTime { get; set; }
	}
}

namespace jalnemex.strategy.log
{
	/// <summary>
	/// The log profile in force; LoadConfigCommand sets it from the editor config, and until then
	/// it is the default, All.
	/// </summary>
	public static class LogModel
	{
		public static LogProfile Profile { get; set; }
	}
}

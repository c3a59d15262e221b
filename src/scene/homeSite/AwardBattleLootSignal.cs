namespace jalnemex.strategy.scene.homesite
{
	/// <summary>
	/// No payload. The battle result itself is read from the saved file.
	/// </summary>
	public class AwardBattleLootSignal : strange.extensions.signal.impl.Signal
	{
	}
}

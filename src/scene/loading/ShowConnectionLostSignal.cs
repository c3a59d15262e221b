using strange.extensions.signal.impl;

namespace jalnemex.strategy.scene.loading
{
	/// <summary>
	/// Signal for a lost connection.
	/// </summary>
	public class ShowConnectionLostSignal : Signal {}
}

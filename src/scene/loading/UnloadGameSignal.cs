using strange.extensions.signal.impl;

namespace jalnemex.strategy.scene.loading
{
	/// <summary>
	/// Signal that marks the game as unloaded, before a reload or connection-lost dialog opens.
	/// </summary>
	public class UnloadGameSignal : Signal {}
}

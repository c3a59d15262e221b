/*
 * StrangeIoC signal carrying a single int; it holds no logic itself.
 */
namespace jalnemex.strategy.entity.builder {

	using strange.extensions.signal.impl;

	public class RemoveEntityFromBuildersDockSignal : Signal<int> {}
}

/*
 * Payload-free StrangeIoC signal with no logic of its own.
 */
namespace jalnemex.strategy.entity.builder {

	using strange.extensions.signal.impl;

	public class StartPendingEntityWorkSignal : Signal { }
}

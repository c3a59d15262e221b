/*
 * Payload-free StrangeIoC signal; it carries no data or logic of its own.
 */
namespace jalnemex.strategy.entity.builder {

	using strange.extensions.signal.impl;

	public class BuilderFreedSignal : Signal { }
}

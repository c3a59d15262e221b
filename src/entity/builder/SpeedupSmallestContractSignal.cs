/*
 * Payload-free signal that CheckConstructionPossibleCommand dispatches when the nearest builder
 * contract is within the free-finish window.
 */
namespace jalnemex.strategy.entity.builder {

	using strange.extensions.signal.impl;

	public class SpeedupSmallestContractSignal : Signal { }
}

/*
 * Signal carrying an entity ID; SpeedupSmallestContractCommand dispatches it with a contract's
 * EntityId.
 */
namespace jalnemex.strategy.entity.builder {

	using strange.extensions.signal.impl;

	public class SpeedupEntityContractSignal : Signal<int> { }
}

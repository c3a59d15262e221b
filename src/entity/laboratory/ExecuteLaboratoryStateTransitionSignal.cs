/*
 * Signal carrying a laboratory entity ID and the LaboratoryCommandType to apply to it.
 */
using strange.extensions.signal.impl;
using UnityEngine;

namespace jalnemex.strategy.entity.laboratory {
	public class ExecuteLaboratoryStateTransitionSignal : Signal<int, LaboratoryCommandType> { }
}

/*
 * Payload-free strange signal; its binding decides which command it triggers.
 */
using strange.extensions.signal.impl;
using UnityEngine;

namespace jalnemex.strategy.entity.fence {
	public class InitializeEntityFenceSetModelSignal : Signal {

	}
}

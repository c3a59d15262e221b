/*
 * A signal carrying an int and a bool, with no members of its own.
 */
using jalnemex.strategy.purchases.controller;

namespace jalnemex.strategy.entity.laboratory
{
	public class UpgradeArmyEntityTypeSignal : strange.extensions.signal.impl.Signal<int, bool>
	{
	}
}

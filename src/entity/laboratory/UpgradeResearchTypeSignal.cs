/*
 * A signal carrying a research type and a bool, with no members of its own.
 */
using jalnemex.strategy.purchases.controller;

namespace jalnemex.strategy.entity.laboratory
{
	public class UpgradeResearchTypeSignal : strange.extensions.signal.impl.Signal<ResearchType, bool>
	{
	}
}

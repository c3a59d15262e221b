/*
 * A signal that carries the ResearchType whose research action was chosen.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.entity.laboratory
{
	public class PerformResearchActionSignal : Signal<ResearchType>
	{}
}

/*
 * Parameterless signal dispatched after the home-site entity views are laid out.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.scene
{
	public class EntitySetViewInitializedSignal : Signal { }
}

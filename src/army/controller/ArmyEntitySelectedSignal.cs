/*
 * Signal whose dispatch passes a single int argument to listeners.
 */
using jalnemex.strategy.core;
using strange.extensions.signal.impl;

namespace jalnemex.strategy.army.controller
{
    public class ArmyEntitySelectedSignal : Signal<int>
    {
    }
}

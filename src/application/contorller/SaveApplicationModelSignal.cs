/*
 * Empty Signal subclass that several commands here dispatch to request a model save.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.application.contorller
{
    public class SaveApplicationModelSignal : Signal
    {
    }
}

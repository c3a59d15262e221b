/*
 * Empty Signal subclass, so dispatching it passes its listeners no arguments.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.application.contorller
{
    public class ApplicationPrivacyPolicyAccpetedSignal : Signal
    {
    }
}

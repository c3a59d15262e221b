/*
 * Signal type with no payload that triggers saving the settings model.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.settings
{
    public class SaveSettingsModelSignal : Signal
    {

    }
}

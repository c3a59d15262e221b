/*
 * Signal type with one bool payload for the quality setting.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.settings
{
    public class ChangedQualitySettingSignal : Signal<bool>
    {

    }
}

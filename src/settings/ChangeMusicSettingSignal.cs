/*
 * Signal type with one bool payload for the music setting.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.settings
{
    public class ChangeMusicSettingSignal : Signal<bool>
    {
    }
}

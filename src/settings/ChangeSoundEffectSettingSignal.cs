/*
 * Signal type with one bool payload for the sound-effects setting.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.settings
{
	public class ChangeSoundEffectSettingSignal : Signal<bool>
	{
	}
}

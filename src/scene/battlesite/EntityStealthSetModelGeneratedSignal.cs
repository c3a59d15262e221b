/*
 * No payload; GenerateEntityStealthSetModelCommand dispatches it after the stealth model is
 * rebuilt.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.scene.battlesite
{
    public class EntityStealthSetModelGeneratedSignal : Signal
    {
    }
}

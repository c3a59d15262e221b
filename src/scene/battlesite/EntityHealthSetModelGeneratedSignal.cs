/*
 * No payload; GenerateEntityHealthSetModelCommand dispatches it after the health model is rebuilt.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.scene.battlesite
{
    public class EntityHealthSetModelGeneratedSignal : Signal
    {
    }
}

/*
 * Carries an entity ID and type to RemoveEntityUsingTestPanelCommand.
 */
using jalnemex.strategy.entity;
using strange.extensions.signal.impl;

namespace jalnemex.strategy.scene.test
{
    public class RemoveEntityUsingTestPanelSignal : Signal<int, EntityType>
    {
    }
}

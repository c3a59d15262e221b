/*
 * Dispatched with the removed entity's type after a test-panel removal.
 */
using jalnemex.strategy.entity;
using strange.extensions.signal.impl;

namespace jalnemex.strategy.scene.test
{
    public class EntityRemovedUsingTestPanelSignal : Signal<EntityType>
    {
    }
}

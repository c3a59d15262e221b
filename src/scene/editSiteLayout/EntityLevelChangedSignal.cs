/*
 * Signal with one int payload; the upgrade and downgrade commands dispatch it with the entity ID.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.scene.editSiteLayout
{
    public class EntityLevelChangedSignal : Signal<int>
    {
    }
}

/*
 * Signal with a single int payload, such as an entity ID.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.scene.editSiteLayout
{
    public class DowngradeEntitySignal : Signal<int>
    {
    }
}

/*
 * Signal with one int payload, the same shape as the upgrade command's injected entity ID.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.scene.editSiteLayout
{
    public class UpgradeEntitySignal : Signal<int>
    {
    }
}

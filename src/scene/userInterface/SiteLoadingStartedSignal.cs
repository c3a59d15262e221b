/*
 * Signal with no payload; listeners receive only the notification itself.
 */
namespace jalnemex.strategy.scene.userInterface
{
    using strange.extensions.signal.impl;

    public class SiteLoadingStartedSignal : Signal
    {
    }
}

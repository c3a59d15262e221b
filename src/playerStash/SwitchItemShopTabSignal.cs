/*
 * Strange signal that carries the item shop tab to switch to.
 */
using jalnemex.strategy.scene.userInterface;
using strange.extensions.signal.impl;

namespace jalnemex.strategy.playerStash
{
    public class SwitchItemShopTabSignal : Signal<ItemShopTabType>
    {
        
    }
}
